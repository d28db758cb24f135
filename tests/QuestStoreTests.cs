/*
 * Xunit tests of daily quests, special skills, the diamond store and boss chests, each run on a
 * freshly started scene. They click the widgets through TestScene.Do and read the values back from
 * Main's models or from the text of Program.Show, which has the form "Widget/field: text".
 * TapUntil repeats taps until a condition holds, so the tests can wait for quest targets or a boss
 * kill. The store test changes BillingService's static answer and sets it back in a finally block.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Quests, special skills, the diamond store and chests, through the scene.</summary>
public class QuestStoreTests
{
    /// <summary>
    /// Returns null when no daily quest has that name, because List.Find gives the default value.
    /// </summary>
    static QuestModel Quest(Main main, string questName)
    {
        return main.listDailyQuest.Find(q => q.questName == questName);
    }

    /// <summary>
    /// At most 3000 taps, so a condition that never comes true fails the assert instead of looping
    /// for ever.
    /// </summary>
    static void TapUntil(Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++)
        {
            TestScene.Do("tap");
        }
        Assert.True(done());
    }

    [Fact]
    public void TapQuestAdvancesWithTapsAndItsClaimPaysOnceWhenComplete()
    {
        Main main = TestScene.Start();
        QuestModel quest = Quest(main, "QuickFingers"); // the third row
        // The wait of 2 s lets the tab switch finish before the three taps are counted.
        TestScene.Do("click MainMenuWidget ChangeLocalState ACHIEVEMENT", "wait 2", "tap 3");
        Assert.Equal(3, quest.current);
        Assert.Contains("QuestItem/progressLabel: 3/" + quest.target, Program.Show());

        TestScene.Do("click QuestItem 2 Claim"); // not complete yet: nothing
        Assert.Equal(0, main.userData.diamond);

        TapUntil(() => quest.current == quest.target);
        // The "new" marker on the menu appears once a quest is complete and goes away after its
        // claim.
        Assert.Contains("MainMenuWidget/questWidgetNewGo", Program.Show());
        // The second click is ignored, so the diamonds equal one reward only.
        TestScene.Do("click QuestItem 2 Claim", "click QuestItem 2 Claim");
        Assert.Equal(quest.reward, main.userData.diamond);
        string shown = Program.Show();
        Assert.Contains("AchievementWidget/diamondLabel: " + quest.reward, shown);
        Assert.DoesNotContain("MainMenuWidget/questWidgetNewGo", shown);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DailyQuestsStartAgainOnlyOnANewDay()
    {
        foreach (int daysAgo in new[] { 1, 0 })
        {
            string folder = TestScene.NewSaveFolder();
            Main main = TestScene.Start(folder);
            TestScene.Do("tap 3");
            // The time is set after the taps and before the quit, so the save written on quit
            // carries it: one day ago resets the quest to 0, today keeps the 3 taps.
            main.userData.lastQuestTime = DateTime.Now.AddDays(-daysAgo).ToBinary();
            Engine.Broadcast("OnApplicationQuit");

            main = TestScene.Start(folder);
            Assert.Equal(daysAgo == 0 ? 3 : 0, Quest(main, "QuickFingers").current);
        }
    }

    [Fact]
    public void EachSpecialSkillRunsFromItsItem()
    {
        Main main = TestScene.Start();
        main.AddDiamond(100);
        HeroModel player = main.playerHeroEntry.heroModel;
        player.listSkillModel[0].level = 1;
        main.LevelUpSkill(player.listSkillModel[0], player);
        TestScene.Do("click MainMenuWidget ChangeLocalState SPECIAL", "wait 2");

        EnemyModel enemy = main.currentEnemy.enemyModel;
        TestScene.Do("click SpecialItem 0 Select"); // DeadlyStrike
        // DeadlyStrike takes half the enemy's maximum hp.
        Assert.Equal(enemy.maxHp / 2, enemy.currentHp, 6);

        double gold = main.userData.gold;
        TestScene.Do("click SpecialItem 1 Select"); // GoldConverter: its chest opens by itself
        Treasure chest = Object.FindObjectOfType<Treasure>();
        Assert.NotNull(chest);
        TestScene.Do("wait 4");
        Assert.True(Object.FindObjectOfType<DeadlyStrike>().isDoActive && Object.FindObjectOfType<GoldConverter>().isDoActive);
        Assert.True(chest == null);
        // chest compares equal to null because it was destroyed, but the C# object remains, so its
        // treasureModel can still be read.
        Assert.Equal(gold + chest.treasureModel.value, main.userData.gold, 6);

        TestScene.Do("click SpecialItem 3 Select"); // UltraTimer
        // UltraTimer sets the first live skill's lastActiveTime to the start of yesterday.
        Assert.Equal(DateTime.Today.AddDays(-1), DateTime.FromBinary(main.listSkill[0].skillModel.lastActiveTime));

        int taps = Quest(main, "TapMaster").current;
        TestScene.Do("click SpecialItem 2 Select", "wait 1"); // TripleTap
        Assert.True(Object.FindObjectOfType<UltraTimer>().isDoActive);
        Assert.True(Quest(main, "TapMaster").current > taps + 10);
        // Four skills bought for 5 + 10 + 8 + 15 = 38 diamonds, leaving 62 of the 100.
        Assert.Equal(100 - 5 - 10 - 8 - 15, main.userData.diamond);

        // One live special skill per model: the reopened tab's item finds TripleTap still running.
        TestScene.Do("click MainMenuWidget ChangeLocalState MAIN", "wait 2", "click MainMenuWidget ChangeLocalState SPECIAL", "wait 2");
        TestScene.Do("click SpecialItem 2 Select");
        // Selecting TripleTap again while it runs costs nothing.
        Assert.Equal(100 - 5 - 10 - 8 - 15, main.userData.diamond);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ASpecialSkillIsRefusedWithoutItsDiamondsAndBoughtOnceWithThem()
    {
        Main main = TestScene.Start();
        TestScene.Do("click MainMenuWidget ChangeLocalState SPECIAL", "wait 2", "click SpecialItem 0 Select"); // DeadlyStrike, price 5
        EnemyModel enemy = main.currentEnemy.enemyModel;
        Assert.Equal(enemy.maxHp, enemy.currentHp);
        Assert.Equal(0, main.userData.diamond);
        Assert.Contains("SpecialItem/useButton: use (disabled)", Program.Show());

        // When totalBossWaveCount reaches 2, BossHunter has counted one boss (the chest test below
        // checks this), so its reward can be claimed.
        TapUntil(() => main.totalBossWaveCount == 2);
        TestScene.Do("click MainMenuWidget ChangeLocalState ACHIEVEMENT", "wait 2", "click QuestItem 4 Claim"); // BossHunter
        double diamonds = main.userData.diamond;
        Assert.True(diamonds >= 5);
        TestScene.Do("click MainMenuWidget ChangeLocalState SPECIAL", "wait 2");
        enemy = main.currentEnemy.enemyModel;
        // Two clicks, one purchase: the diamonds fall by 5 once.
        TestScene.Do("click SpecialItem 0 Select", "click SpecialItem 0 Select");
        Assert.Equal(enemy.maxHp / 2, enemy.currentHp, 6);
        Assert.Equal(diamonds - 5, main.userData.diamond);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StoreAddsThePacksDiamondsOnlyWhenPaid()
    {
        Main main = TestScene.Start();
        TestScene.Do("click MainMenuWidget ChangeLocalState SPECIAL", "wait 2", "click BuyDiamondItem 0 Select");
        Assert.Equal(0, main.userData.diamond);
        try
        {
            // BillingService's answer is static, so the finally block sets it back to CANCELED and
            // later tests in the same process are not paid.
            BillingService.SetAnswerForTest(GooglePurchaseState.PURCHASED);
            TestScene.Do("click BuyDiamondItem 1 Select");
            Assert.Equal(main.listDiamondModel[1].diamonds, main.userData.diamond);
            Assert.Contains("SpecialWidget/diamondLabel: " + main.listDiamondModel[1].diamonds, Program.Show());
        }
        finally
        {
            BillingService.SetAnswerForTest(GooglePurchaseState.CANCELED);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ADeadBossLeavesAChestThatPaysValueTimesXValueThroughTheAd()
    {
        Main main = TestScene.Start();
        TapUntil(() => main.totalBossWaveCount == 2);
        Assert.Equal(1, Quest(main, "BossHunter").current);
        TestScene.Do("wait 2.5"); // the boss's own coins land
        Treasure chest = Object.FindObjectOfType<Treasure>();
        double gold = main.userData.gold;

        // Clicking the chest goes through the ad, after which the gold rises by value × xValue.
        TestScene.Do("click Treasure OnMouseDown", "wait 3");
        Assert.True(chest.treasureModel.xValue > 1);
        Assert.Equal(gold + chest.treasureModel.value * chest.treasureModel.xValue, main.userData.gold, 6);
        Assert.Empty(Engine.Errors);
    }
}
