using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class SceneTests
{
    readonly ITestOutputHelper output;
    public SceneTests(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Explore()
    {
        Main main = TestScene.Start();
        output.WriteLine(Program.Show());
        output.WriteLine("ERR:" + string.Join("\n", Engine.Errors));
        TestScene.Do("click MainMenuWidget ChangeLocalState ACHIEVEMENT", "wait 2");
        output.WriteLine(Program.Show());
        TestScene.Do("tap 20");
        output.WriteLine(Program.Show());
        output.WriteLine("diamond " + main.userData.diamond + " gold " + main.userData.gold);
        TestScene.Do("click QuestItem 2 Claim");
        output.WriteLine("diamond " + main.userData.diamond);
        TestScene.Do("click MainMenuWidget ChangeLocalState SPECIAL", "wait 2");
        output.WriteLine(Program.Show());
        output.WriteLine("ERR:" + string.Join("\n", Engine.Errors));
    }
}
