/*
 * Xunit tests of saving and loading. Each test points TestScene.Start at a save folder, changes
 * the progress, triggers a save by broadcasting OnApplicationQuit or OnApplicationPause, and then
 * starts a second scene on the same folder to read the progress back. A start without a folder
 * checks the values of a new game.
 */
using UnityEngine;
using Xunit;

/// <summary>The save on quit or pause and the load at start.</summary>
public class SaveTests
{
    [Fact]
    public void SaveAndLoadGiveBackTheProgress()
    {
        string folder = TestScene.NewSaveFolder();
        Main main = TestScene.Start(folder);
        TestScene.Do("tap 40");
        main.AddGold(1e6);
        main.AddDiamond(7);
        // SkillItem 4 is UltraChop, a crit chance passive, taken to level 2.
        TestScene.Do("click MainMenuWidget ChangeLocalState SKILL", "wait 2", "click SkillItem 0 LevelUp", "click SkillItem 1 LevelUp", "click SkillItem 2 LevelUp",
            "click SkillItem 3 LevelUp", "click SkillItem 4 LevelUp", "click SkillItem 4 LevelUp", "click SkillWidget SelectHero 1", "wait 1", "click HeroBaseSkillItem 0 LevelUp", "wait 1");
        Assert.Equal(1, main.listHeroEntry[0].heroModel.level);
        Assert.Equal(1, main.playerHeroEntry.heroModel.listSkillModel[0].level);
        // The values are read before the quit, so they are compared with the values the load gives
        // back.
        double gold = main.userData.gold, criChance = main.playerHeroEntry.heroModel.criChance;
        int wave = main.waveCount, totalWave = main.totalWaveCount;
        int[] quests = main.listDailyQuest.ConvertAll(q => q.current).ToArray();
        Engine.Broadcast("OnApplicationQuit");

        Main loaded = TestScene.Start(folder);
        Assert.Equal(gold, loaded.userData.gold);
        Assert.Equal(7, loaded.userData.diamond);
        Assert.Equal(wave, loaded.waveCount);
        Assert.Equal(totalWave, loaded.totalWaveCount);
        Assert.Equal(quests, loaded.listDailyQuest.ConvertAll(q => q.current).ToArray());
        Assert.Equal(7, quests[0]); // DailyTraining: six skill and one hero level-ups
        Assert.Equal(1, loaded.listHeroEntry[0].heroModel.level);
        Assert.Equal(1, loaded.playerHeroEntry.heroModel.listSkillModel[0].level);
        Assert.Equal(criChance, loaded.playerHeroEntry.heroModel.criChance, 6);
        // != uses the overloaded operator, so the assert checks that the loaded scene created a
        // live controller for the bought hero.
        Assert.True(loaded.listHeroEntry[0].heroController != null);
        Assert.True(loaded.playerHeroEntry.heroController != null);
        Assert.Contains(loaded.listSkill, s => s.skillModel.scriptName == "SpeciumRay");
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SavesOnPauseButNotOnResume()
    {
        string folder = TestScene.NewSaveFolder();
        // false comes first, while the folder still holds no save: if the pause came first, the
        // resume run would load its 5 gold and the expected 0 would fail.
        foreach (bool isPause in new[] { false, true })
        {
            Main main = TestScene.Start(folder);
            main.AddGold(5);
            Engine.Broadcast("OnApplicationPause", isPause);
            Assert.Equal(isPause ? 5 : 0, TestScene.Start(folder).userData.gold);
        }
    }

    [Fact]
    public void AStartWithNoSaveIsANewGame()
    {
        Main main = TestScene.Start();
        Assert.Equal(0, main.userData.gold);
        Assert.Equal(1, main.totalWaveCount);
        Assert.Equal(1, main.playerHeroEntry.heroModel.level);
        Assert.True(main.playerHeroEntry.heroController != null);
        // The allies start unbought (level 0, no controller); only the player starts at level 1.
        Assert.All(main.listHeroEntry, e => Assert.True(e.heroModel.level == 0 && e.heroController == null));
        Assert.Empty(main.listSkill);
        Assert.True(main.currentEnemy != null);
    }
}
