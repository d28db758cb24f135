using UnityEngine;
using Xunit;

/// <summary>The battle (taps, damage, enemies, waves, boss, gold).</summary>
public class BattleTests
{
    /// <summary>
    /// The tapping hero, which DoDamage is given as the hero argument in the damage tests below.
    /// </summary>
    static HeroModel Player(Main main) => main.playerHeroEntry.heroModel;

    /// <summary>Kills the current enemy and lets the next one come.</summary>
    static TapEnemyController Kill(Main main, float wait = 0.5f)
    {
        TapEnemyController enemy = main.currentEnemy;
        // 1e12 damage with no hero ends in one hit any enemy these tests meet; the wait then lets
        // the next enemy arrive, and a wait of 0 leaves the scene in the state just after the
        // kill.
        main.DoDamage(1e12, null);
        Engine.Run(wait);
        return enemy;
    }

    [Fact]
    public void TapsKillEnemiesAndTheirGoldArrivesWithTheCoins()
    {
        Main main = TestScene.Start();
        GameWidget hud = main.gameWidget;
        double goldDrop = main.currentEnemy.enemyModel.goldDrop;
        Assert.Equal("Wave 1/5", hud.waveLabel.text);

        TestScene.Do("tap 10");
        // The wave counter starts at 1 and the test counts each step past it as one kill, so
        // waveCount 3 means two enemies died.
        int kills = main.waveCount - 1;
        Assert.True(kills >= 1, "10 taps kill the first enemy");
        Assert.Equal("Wave " + main.waveCount + "/5", hud.waveLabel.text);
        // The gold flies in with the coins: none yet, all of it once they land.
        Assert.Equal(0, main.userData.gold);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Coin>());

        TestScene.Do("wait 3");
        // The gold only arrives once the coins have landed, so after 3 s it equals kills times the
        // first enemy's drop, compared to 6 decimals.
        Assert.Equal(kills * goldDrop, main.userData.gold, 6);
        Assert.Equal(main.HumanReadableValueCount(main.userData.gold), hud.goldLabel.text);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Coin>());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DoDamageCritsOnChanceAndMultipliesByHeroTeamAndEnemyBonuses()
    {
        Main main = TestScene.Start();
        HeroModel hero = Player(main);
        EnemyModel enemy = main.currentEnemy.enemyModel;
        enemy.currentHp = enemy.maxHp = 1000;
        main.teamDamage = 0.5;
        enemy.xDamage = 2;
        hero.xCriDmg = 1;
        main.teamCriDamage = 0.5;
        enemy.xCriDmg = 0.25;

        hero.criChance = 0;
        main.DoDamage(2, hero);
        // Without a crit, 2 × (1 + teamDamage 0.5) × xDamage 2 = 6, leaving 994.
        Assert.Equal(1000 - 2 * 1.5 * 2, enemy.currentHp, 6);

        // Crit: times 1 + 1 + 0.5 + 0.25, then team damage and the enemy's xDamage.
        hero.criChance = 100;
        main.DoDamage(2, hero, 0, true);
        // 2 × 2.75 × 1.5 × 2 = 16.5, so the hp goes from 994 to 977.5.
        Assert.Equal(994 - 2 * 2.75 * 1.5 * 2, enemy.currentHp, 6);
        DamageText text = UnityEngine.Object.FindObjectOfType<DamageText>();
        Assert.StartsWith("CRITICAL", text.labelDamage.text);

        // The extra chance of the third argument alone makes a crit too.
        hero.criChance = 0;
        main.DoDamage(2, hero, 100);
        // The same crit multiplier as above takes another 16.5, leaving 961.
        Assert.Equal(977.5 - 16.5, enemy.currentHp, 6);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BossFightAddsTheHeroBossBonus()
    {
        Main main = TestScene.Start();
        HeroModel hero = Player(main);
        hero.criChance = 0;
        hero.xBossDmg = 1;
        main.currentEnemy.enemyModel.currentHp = 1000;
        main.DoDamage(3, hero);
        // Outside a boss fight xBossDmg has no effect: 3 damage takes exactly 3.
        Assert.Equal(997, main.currentEnemy.enemyModel.currentHp, 6);

        // With the wave at its maximum, the next kill starts the boss.
        main.waveCount = main.maxWaveCount;
        Kill(main);
        Assert.True(main.isBossFight);
        EnemyModel boss = main.currentEnemy.enemyModel;
        main.DoDamage(3, hero);
        // Against the boss the 3 damage becomes 3 × (1 + xBossDmg 1) = 6.
        Assert.Equal(boss.maxHp - 6, boss.currentHp, 6);
    }

    [Fact]
    public void WithoutAnEnemyDamageAndTapsDoNothing()
    {
        Main main = TestScene.Start();
        main.DoDamage(1e12, null);
        Assert.Null(main.currentEnemy);
        Assert.Equal(GameplayState.STANDBY, main.state);

        // A beam hit after the kill, and a tap, before the next enemy comes.
        main.DoDamage(5, Player(main), 0, true);
        TestScene.Do("tap");
        // The tap after the kill changes nothing: the wave stays 2, no DamageText appears and the
        // TAP quest stays at 0.
        Assert.Equal(2, main.waveCount);
        Assert.Null(UnityEngine.Object.FindObjectOfType<DamageText>());
        Assert.Equal(0, main.listDailyQuest.Find(x => x.operateType == QuestOperateType.TAP).current);
        Assert.Empty(Engine.Errors);

        TestScene.Do("wait 0.5");
        Assert.Equal(GameplayState.BATTLE, main.state);
        // The next enemy arrives at full hp, which shows the earlier beam hit was not carried over
        // to it.
        Assert.Equal(main.currentEnemy.enemyModel.maxHp, main.currentEnemy.enemyModel.currentHp);
    }

    [Fact]
    public void BossLeavesAtTimeOutAndTheFightBossButtonBringsItBack()
    {
        Main main = TestScene.Start();
        GameWidget hud = main.gameWidget;
        main.waveCount = main.maxWaveCount;
        double normalHp = main.currentEnemy.enemyModel.maxHp;
        Kill(main);
        TapEnemyController boss = main.currentEnemy;
        Assert.True(main.isBossFight);
        Assert.Equal(normalHp * 10, boss.enemyModel.maxHp, 6);
        Assert.Equal("Boss 1/5", hud.waveLabel.text);
        Assert.True(hud.bossTimeGo.activeSelf);
        Assert.False(hud.fightBossButtonGo.activeSelf);

        TestScene.Do("wait " + (main.bossFightTime + 1));
        // The comparison uses the overloaded ==, so the destroyed boss counts as null; Assert.Null
        // would check the reference alone and fail.
        Assert.True(boss == null, "the boss left");
        Assert.True(main.isLeaveBoss);
        Assert.False(main.isBossFight);
        Assert.False(hud.bossTimeGo.activeSelf);
        Assert.True(hud.fightBossButtonGo.activeSelf);
        Assert.Equal(normalHp, main.currentEnemy.enemyModel.maxHp, 6);

        // The last wave repeats.
        Kill(main);
        // After the boss has left, a kill keeps the player on the last wave and does not start the
        // boss again.
        Assert.Equal(main.maxWaveCount, main.waveCount);
        Assert.False(main.isBossFight);
        Assert.Equal("Wave 5/5", hud.waveLabel.text);

        TestScene.Do("click GameWidget FightBoss", "wait 0.5");
        Assert.True(main.isBossFight);
        Assert.False(main.isLeaveBoss);
        Assert.Equal(normalHp * 10, main.currentEnemy.enemyModel.maxHp, 6);
        Assert.True(hud.bossTimeGo.activeSelf);
        Assert.False(hud.fightBossButtonGo.activeSelf);
        // The timer label is read with the invariant culture, and a value above bossFightTime − 1
        // shows the countdown restarted.
        Assert.True(float.Parse(hud.bossTimeLabel.text, System.Globalization.CultureInfo.InvariantCulture) > main.bossFightTime - 1);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BeatingTheLastBossOfAStageChangesTheStage()
    {
        Main main = TestScene.Start();
        // One below the maximum, so the boss beaten by the second Kill brings bossWaveCount to its
        // maximum without changing the stage.
        main.bossWaveCount = main.maxBossWaveCount - 1;
        main.waveCount = main.maxWaveCount;
        Kill(main);
        Kill(main);
        Assert.Equal(main.maxBossWaveCount, main.bossWaveCount);
        Assert.Equal(0, main.stageIndex);
        Assert.Equal(1, main.waveCount);

        main.waveCount = main.maxWaveCount;
        Kill(main);
        Assert.True(main.isBossFight);
        // A wait of 0 catches the CHANGE_STAGE state before it turns back to BATTLE 2.5 s later.
        Kill(main, 0);
        Assert.Equal(1, main.stageIndex);
        Assert.Equal(1, main.bossWaveCount);
        Assert.Equal(1, main.waveCount);
        Assert.Equal(GameplayState.CHANGE_STAGE, main.state);
        Assert.Equal("Stage 2", main.gameWidget.stageLabel.text);
        Assert.Equal("Wave 1/5", main.gameWidget.waveLabel.text);

        TestScene.Do("wait 2.5");
        Assert.Equal(GameplayState.BATTLE, main.state);
        Assert.False(main.isBossFight);
        Assert.Empty(Engine.Errors);
    }
}
