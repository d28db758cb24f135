using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class BattleTests
{
    readonly ITestOutputHelper output;
    public BattleTests(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Explore()
    {
        Main main = TestScene.Start();
        output.WriteLine(Program.Show());
        output.WriteLine("state " + main.state + " hp " + main.currentEnemy?.enemyModel.currentHp + " dpt " + main.playerHeroEntry.heroModel.dpt);
        TestScene.Do("tap 30", "wait 5");
        output.WriteLine(Program.Show());
        output.WriteLine("gold " + main.userData.gold + " wave " + main.waveCount);
        TestScene.Do("click MainMenuWidget ChangeLocalState SKILL", "wait 1");
        output.WriteLine(Program.Show());
        TestScene.Do("click SkillItem 0 LevelUp", "click MainMenuWidget ChangeLocalState MAIN", "wait 1");
        output.WriteLine(Program.Show());
        output.WriteLine("ERR:" + string.Join("\n", Engine.Errors));
    }
}
