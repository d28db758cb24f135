using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Buying heroes and skills, and every kind of skill at work.</summary>
public class SkillTests
{
    /// <summary>The shown components of a type, in screen order (as `click` counts them).</summary>
    static List<T> Shown<T>() where T : Component
    {
        return Engine.AllObjects().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).Where(c => c != null).ToList();
    }

    static HeroModel Hero(Main main, int tag)
    {
        return tag == 0 ? main.playerHeroEntry.heroModel : main.listHeroEntry.Find(x => (int)x.heroModel.heroTag == tag).heroModel;
    }

    static Skill Live(Main main, string scriptName)
    {
        return main.listSkill.Find(x => x.skillModel.scriptName == scriptName);
    }

    /// <summary>A scene with gold to spend, the skill tab open on a hero.</summary>
    static Main StartOnSkillTab(double gold, int heroTag = 0)
    {
        Main main = TestScene.Start();
        main.AddGold(gold);
        TestScene.Do("click MainMenuWidget ChangeLocalState SKILL", "wait 1", "click SkillWidget SelectHero " + heroTag, "wait 0.1");
        return main;
    }

    /// <summary>An ally bought with its third skill (the two before it have a level, which it needs)
    /// and the items clicked after it, making no combo attacks, on the main tab.</summary>
    static HeroModel AllyWithThirdSkill(Main main, int heroTag, params string[] moreClicks)
    {
        HeroModel hero = Hero(main, heroTag);
        hero.attackWaitTime = 1000;
        hero.listSkillModel[0].level = hero.listSkillModel[1].level = 1;
        TestScene.Do("click HeroBaseSkillItem 0 LevelUp", "click SkillItem 2 LevelUp");
        TestScene.Do(moreClicks);
        TestScene.Do("click MainMenuWidget ChangeLocalState MAIN", "wait 1");
        return hero;
    }

    /// <summary>An enemy that lives through the test.</summary>
    static EnemyModel ToughEnemy(Main main)
    {
        EnemyModel enemy = main.currentEnemy.enemyModel;
        enemy.currentHp = enemy.maxHp = 1e9;
        return enemy;
    }

    [Fact]
    public void ActiveSkillFiresFromItsButtonThenCountsDownAndCoolsDown()
    {
        Main main = StartOnSkillTab(100);
        HeroModel player = Hero(main, 0);
        player.criChance = 0;
        TestScene.Do("click SkillItem 0 LevelUp", "click MainMenuWidget ChangeLocalState MAIN", "wait 1");
        EnemyModel enemy = ToughEnemy(main);
        ActiveSkillButton button = Assert.Single(Shown<ActiveSkillButton>());

        TestScene.Do("click ActiveSkillButton 0 Select");
        Assert.Equal("WAIT TO ACTIVE", button.activeTimeLabel.text);
        TestScene.Do("wait 1.5");
        Assert.Matches(@"^00:0[12]$", button.activeTimeLabel.text);
        TestScene.Do("wait 2");
        // SpeciumRay: dpt x 7 x value in ten hits.
        Assert.Equal(1e9 - player.dpt * 7 * Live(main, "SpeciumRay").skillModel.value, enemy.currentHp, 3);
        Assert.False(button.activeTimeGo.activeSelf);
        Assert.True(button.coolDownGo.activeSelf);
        Assert.Matches(@"^00:00:[12]\d$", button.coolDownTimerLabel.text);

        // No second shot while it cools down.
        double hp = enemy.currentHp;
        TestScene.Do("click ActiveSkillButton 0 Select", "wait 3");
        Assert.Equal(hp, enemy.currentHp);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CooldownSkillOfABoughtAllyFiresByItself()
    {
        Main main = StartOnSkillTab(1000, 1);
        HeroModel ally = Hero(main, 1);
        ally.criChance = 0;
        ally.attackWaitTime = 1000; // no combo attacks: all damage is the skill's
        TestScene.Do("click HeroBaseSkillItem 0 LevelUp", "click SkillItem 0 LevelUp");
        Assert.NotNull(Live(main, "EmeriumBeam"));
        EnemyModel enemy = ToughEnemy(main);

        TestScene.Do("wait 9");
        Assert.Equal(1e9, enemy.currentHp);
        TestScene.Do("wait 4");
        // EmeriumBeam: 3 x dps after its 10 s cooldown.
        Assert.Equal(1e9 - 3 * ally.dps, enemy.currentHp, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PassiveSkillChangesItsStatOnLevelUps()
    {
        Main main = StartOnSkillTab(1e6);
        HeroModel player = Hero(main, 0);
        // UltraChop, the fifth skill, adds crit chance.
        TestScene.Do("click SkillItem 0 LevelUp", "click SkillItem 1 LevelUp", "click SkillItem 2 LevelUp", "click SkillItem 3 LevelUp");
        double chance = player.criChance;

        TestScene.Do("click SkillItem 4 LevelUp");
        SkillModel chop = Live(main, "UltraChop").skillModel;
        Assert.Equal(chance + chop.GetValueByLevel(1), player.criChance, 6);
        TestScene.Do("click SkillItem 4 LevelUp");
        Assert.Equal(2, chop.level);
        Assert.Equal(chance + chop.GetValueByLevel(2), player.criChance, 6);
        TestScene.Do("click SkillItem 4 LevelUp");
        Assert.Equal(chance + chop.GetValueByLevel(3), player.criChance, 6);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ASecondBlazingChargeCountsDownAndHitsAsTheFirst()
    {
        Main main = StartOnSkillTab(1e6, 2);
        // UltraDynamite, the warrior's third skill.
        AllyWithThirdSkill(main, 2).criChance = 0;
        ActiveSkillButton button = Assert.Single(Shown<ActiveSkillButton>());
        EnemyModel enemy = ToughEnemy(main);

        double[] dealt = new double[2];
        for (int use = 0; use < 2; use++)
        {
            double hp = enemy.currentHp;
            TestScene.Do("click ActiveSkillButton 0 Select", "wait 6");
            dealt[use] = hp - enemy.currentHp;
            Assert.Matches(@"^00:00:2[56]$", button.coolDownTimerLabel.text);
            TestScene.Do("wait 30");
        }
        Assert.Equal(dealt[0], dealt[1], 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BindingRingDoublesTheDamageOnTheStunnedEnemy()
    {
        Main main = TestScene.Start();
        HeroModel player = Hero(main, 0);
        player.criChance = 0;
        // CatchRing, the fourth skill, shows once the three before it have a level (bought, their
        // burn would hurt the enemy too).
        player.listSkillModel[0].level = player.listSkillModel[1].level = player.listSkillModel[2].level = 1;
        main.AddGold(1e6);
        TestScene.Do("click MainMenuWidget ChangeLocalState SKILL", "wait 1", "click SkillItem 3 LevelUp", "click MainMenuWidget ChangeLocalState MAIN", "wait 1");
        EnemyModel enemy = ToughEnemy(main);

        // Binding Ring (value 2 against a level-0 enemy) always procs.
        TestScene.Do("click ActiveSkillButton 0 Select", "wait 3", "tap");
        Assert.Equal(1e9 - 2 * player.dpt, enemy.currentHp, 3);
        TestScene.Do("wait 5", "tap");
        Assert.Equal(1e9 - 3 * player.dpt, enemy.currentHp, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FrostBeamCastAgainDuringItsFreezeLeavesOneIceAndOneBonus()
    {
        Main main = StartOnSkillTab(1e9, 4);
        AllyWithThirdSkill(main, 4); // UltraFrost
        EnemyModel enemy = ToughEnemy(main);
        System.Func<int> ice = () => Engine.AllObjects().Count(go => go.name.StartsWith("Skill_UltraFrost_Enemy"));

        TestScene.Do("click ActiveSkillButton 0 Select", "wait 3");
        Assert.Equal((1, 1.5), (ice(), enemy.xCriDmg));
        // Cast again as the button does once Skill Refresh has ended its cooldown.
        Live(main, "UltraFrost").gameObject.SendMessage("OnActive");
        TestScene.Do("wait 3");
        Assert.Equal((1, 1.5), (ice(), enemy.xCriDmg));
        TestScene.Do("wait 5");
        Assert.Equal((0, 0.0), (ice(), enemy.xCriDmg));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AfterBurnLastsTenSecondsFromTheLastBlazingCharge()
    {
        Main main = StartOnSkillTab(1e9, 2);
        AllyWithThirdSkill(main, 2, "click SkillItem 3 LevelUp"); // UltraDynamite and AfterBurn
        EnemyModel enemy = ToughEnemy(main);

        TestScene.Do("click ActiveSkillButton 0 Select", "wait 6");
        Assert.Equal(Live(main, "AfterBurn").skillModel.value, enemy.dot);
        // Cast again while it burns, as the button does once Skill Refresh has ended its cooldown.
        Live(main, "UltraDynamite").gameObject.SendMessage("OnActive");
        TestScene.Do("wait 10");
        Assert.True(enemy.dot > 0);
        TestScene.Do("wait 3");
        Assert.Equal(0, enemy.dot);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TapSkillBurnsTheEnemyAndTheBurnIsDealtEverySecond()
    {
        Main main = StartOnSkillTab(1e6);
        TestScene.Do("click SkillItem 0 LevelUp", "click SkillItem 1 LevelUp", "click SkillItem 2 LevelUp");
        SkillModel slash = Live(main, "UltraSlash").skillModel;
        EnemyModel enemy = ToughEnemy(main);

        // A 5% chance a tap: 300 taps miss every time once in millions of runs.
        TestScene.Do("tap 300");
        Assert.True(enemy.dot > 0, "UltraSlash never set a burn");
        Assert.Equal(0, enemy.dot % slash.value, 6);
        double hp = enemy.currentHp;
        TestScene.Do("wait 1");
        Assert.Equal(hp - enemy.dot, enemy.currentHp, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EnemyEventSkillsSparkNewEnemiesAndPayExtraGoldForKills()
    {
        Main main = TestScene.Start();
        HeroModel warrior = Hero(main, 2);
        // Unlock TaroLightning and TelepathyRay, the warrior's last two skills.
        warrior.level = 1;
        for (int i = 0; i < 4; i++)
        {
            warrior.listSkillModel[i].level = 1;
        }
        main.AddGold(1e6);
        TestScene.Do("click MainMenuWidget ChangeLocalState SKILL", "wait 1", "click SkillWidget SelectHero 2", "wait 0.1",
            "click SkillItem 4 LevelUp", "click SkillItem 5 LevelUp");
        SkillModel telepathy = Live(main, "TelepathyRay").skillModel;
        Assert.NotNull(Live(main, "TaroLightning"));

        double gold = main.userData.gold;
        double goldDrop = main.currentEnemy.enemyModel.goldDrop;
        main.DoDamage(1e12, null);
        // The bonus comes at once; the drop itself with the coins.
        Assert.Equal(gold + goldDrop * telepathy.value / 100, main.userData.gold, 6);
        TestScene.Do("wait 0.5");
        // TaroLightning (value 2 against a level-1 enemy) always sparks: +10 crit chance.
        Assert.Equal(10, main.currentEnemy.enemyModel.criChance);
        TestScene.Do("wait 3");
        Assert.Equal(gold + goldDrop * (1 + telepathy.value / 100), main.userData.gold, 6);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MultiEyeSluggerValueGivesEyeSluggerExtraCritChance()
    {
        Main main = StartOnSkillTab(1e6, 1);
        HeroModel ally = Hero(main, 1);
        ally.criChance = 0;
        ally.attackWaitTime = 1000;
        TestScene.Do("click HeroBaseSkillItem 0 LevelUp", "click SkillItem 0 LevelUp", "click SkillItem 1 LevelUp", "click SkillItem 2 LevelUp",
            "click MainMenuWidget ChangeLocalState MAIN", "wait 1");
        Live(main, "MultiEyeSlugger").skillModel.value = 100;
        SkillModel slugger = Live(main, "EyeSlugger").skillModel;
        EnemyModel enemy = ToughEnemy(main);

        TestScene.Do("click ActiveSkillButton 0 Select", "wait 3");
        // A sure crit: 10 + value/100 times dps, times 1 + the hero's xCriDmg.
        Assert.Equal(1e9 - ally.dps * (10 + slugger.value / 100) * (1 + ally.xCriDmg), enemy.currentHp, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BoughtHeroJoinsTheBattleAndItsCombosDamageTheEnemy()
    {
        Main main = StartOnSkillTab(100, 1);
        HeroModel ally = Hero(main, 1);
        ally.criChance = 0;
        TestScene.Do("click HeroBaseSkillItem 0 LevelUp");
        Assert.Equal(1, ally.level);
        Assert.Equal(100 - ally.GetCostByLevel(1), main.userData.gold, 6);
        TapAllyController controller = Assert.Single(Shown<TapAllyController>());
        Assert.Same(ally, controller.heroModel);
        Assert.Equal(main.listHeroPosition.Find(x => x.heroTag == ally.heroTag).heroTransform.position, controller.transform.position);
        EnemyModel enemy = ToughEnemy(main);

        TestScene.Do("wait 4");
        // One combo of four hits deals dps x attackWaitTime.
        Assert.Equal(1e9 - ally.dps * ally.attackWaitTime, enemy.currentHp, 3);

        // A second level makes no second ally.
        TestScene.Do("click HeroBaseSkillItem 0 LevelUp");
        Assert.Equal(2, ally.level);
        Assert.Single(Shown<TapAllyController>());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WithoutEnoughGoldNothingIsBought()
    {
        Main main = StartOnSkillTab(5);
        SkillItem item = Assert.Single(Shown<SkillItem>());
        Assert.False(item.unlockButton.isEnabled);
        TestScene.Do("click SkillItem 0 LevelUp", "click HeroBaseSkillItem 0 LevelUp");
        Assert.Equal(0, item.skillModel.level);
        Assert.Empty(main.listSkill);
        Assert.Equal(1, Hero(main, 0).level);
        Assert.Equal(5, main.userData.gold);

        TestScene.Do("click SkillWidget SelectHero 1", "wait 0.1", "click HeroBaseSkillItem 0 LevelUp");
        Assert.Equal(0, Hero(main, 1).level);
        Assert.Null(Object.FindObjectOfType<TapAllyController>());

        // Gold just enough buys it.
        TestScene.Do("click SkillWidget SelectHero 0", "wait 0.1");
        item = Shown<SkillItem>()[0];
        main.AddGold(item.LevelUpCost() - 5);
        Assert.True(item.unlockButton.isEnabled);
        TestScene.Do("click SkillItem 0 LevelUp");
        Assert.Equal(1, item.skillModel.level);
        Assert.Equal(0, main.userData.gold, 6);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SkillIsLockedUntilItsHeroAndTheSkillBeforeItAreBought()
    {
        Main main = StartOnSkillTab(1e6, 1);
        // A level-0 hero: no skill shown, and its items' buttons disabled despite the gold.
        Assert.Empty(Shown<SkillItem>());
        List<SkillItem> hidden = Engine.Tree(Object.FindObjectOfType<SkillWidget>().gameObject).Select(go => go.GetComponent<SkillItem>()).Where(c => c != null).ToList();
        Assert.Equal(6, hidden.Count);
        Assert.All(hidden, x => Assert.False(x.unlockButton.isEnabled));

        TestScene.Do("click HeroBaseSkillItem 0 LevelUp");
        SkillItem first = Assert.Single(Shown<SkillItem>());
        Assert.Equal("EmeriumBeam", first.skillModel.scriptName);
        Assert.True(first.unlockButton.isEnabled);

        TestScene.Do("click SkillItem 0 LevelUp");
        Assert.Equal(new[] { "EmeriumBeam", "EyeSlugger" }, Shown<SkillItem>().Select(x => x.skillModel.scriptName));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NewMarkersShowWhatGoldCanBuy()
    {
        Main main = TestScene.Start();
        MainMenuWidget menu = Object.FindObjectOfType<MainMenuWidget>();
        Assert.False(menu.heroWidgetNewGo.activeSelf);
        // 10 gold: the player's first skill (9.6), not the first ally (16.2).
        main.AddGold(10);
        Assert.True(menu.heroWidgetNewGo.activeSelf);

        TestScene.Do("click MainMenuWidget ChangeLocalState SKILL", "wait 1");
        List<SkillHeroSelector> selectors = Object.FindObjectOfType<SkillWidget>().listHeroSelector;
        Assert.True(selectors[0].newGo.activeSelf);
        Assert.False(selectors[1].newGo.activeSelf);

        main.AddGold(10);
        Assert.True(selectors[1].newGo.activeSelf);

        // The ally bought leaves 3.8 gold: nothing more to buy.
        TestScene.Do("click SkillWidget SelectHero 1", "wait 0.1", "click HeroBaseSkillItem 0 LevelUp");
        Assert.Equal(1, Hero(main, 1).level);
        Assert.False(selectors[0].newGo.activeSelf);
        Assert.False(selectors[1].newGo.activeSelf);
        Assert.False(menu.heroWidgetNewGo.activeSelf);

        // The ally's level 2 shows the next hero's selector, marked once its 54 gold are there.
        main.AddGold(14);
        TestScene.Do("click HeroBaseSkillItem 0 LevelUp");
        Assert.True(selectors[2].gameObject.activeSelf);
        Assert.False(selectors[2].newGo.activeSelf);
        main.AddGold(60);
        Assert.True(selectors[2].newGo.activeSelf);
        Assert.True(menu.heroWidgetNewGo.activeSelf);
        Assert.Empty(Engine.Errors);
    }
}
