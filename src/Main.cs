/*
 * Runs the battle loop and the player's progress. Start loads the save from PlayerPrefs or starts
 * a new one, resets the daily quests on a new day, starts the damage-over-time loop and creates
 * the first enemy. Taps and dot go through DoDamage, which calls CheckEnemyIsDead; a death pays
 * coins, moves the wave, boss and stage counters and calls NextEnemy, whose coroutine spawns the
 * next enemy through CreateEnemy. Screens follow through the UpdateGold, UpdateDiamond, UpdateWave
 * and UpdateQuest events, and the save is written on pause and on quit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The game's core: the battle against one enemy at a time, waves, bosses and stages, gold and
/// diamonds, the heroes and their skills, quests, special skills, the store, and the save.
/// </summary>
public class Main : MonoSingleton<Main>
{
    public delegate void MainEvent ();

    /// <summary>
    /// Raised through Raise, which skips an event with no handlers.
    /// </summary>
    public event MainEvent UpdateGold;
    public event MainEvent UpdateDiamond;
    public event MainEvent UpdateWave;
    public event MainEvent UpdateQuest;
    public event MainEvent DoTap;

    [HideInInspector]
    public GameplayState state;
    [HideInInspector]
    public UserData userData;

    // Heroes, quests, specials and the store, set in the inspector.
    public HeroEntry playerHeroEntry;
    public List<HeroEntry> listHeroEntry;
    public List<HeroPosition> listHeroPosition;
    public List<QuestModel> listDailyQuest;
    public List<SpecialSkillModel> listSpecialSkillModel;
    public List<DiamondModel> listDiamondModel;

    [HideInInspector]
    public List<Skill> listSkill = new List<Skill> ();
    private List<SpecialSkill> listSpecialSkill = new List<SpecialSkill> ();

    // Prefabs and places.
    public GameObject playerPrefab;
    public GameObject allyPrefab;
    public GameObject enemyPrefab;
    public GameObject coinPrefab;
    public GameObject damageTextPrefab;
    public GameObject treasurePrefab;
    public Transform playerPosition;
    public Transform enemyPosition;
    public GameWidget gameWidget;

    // Enemy base values: hp grows with the total wave count, gold with the level.
    public double enemyHpBase = 10;
    public double enemyHpIncreasement = 1.1;
    public double enemyGoldBase = 1;
    public double enemyGoldIncreasement = 1.1;
    public float bossFightTime = 30;
    public int coinCount = 5;
    [HideInInspector]
    public TapEnemyController currentEnemy;

    // Bonuses of the whole team, changed by passive skills.
    [HideInInspector]
    public double teamDamage;
    [HideInInspector]
    public double teamCriDamage;

    // Waves: maxWaveCount enemies, then a boss; maxBossWaveCount bosses make a stage.
    public int stageIndex;
    public int waveCount = 1;
    public int totalWaveCount = 1;
    public int maxWaveCount = 5;
    public int bossWaveCount = 1;
    public int totalBossWaveCount = 1;
    public int maxBossWaveCount = 5;
    public bool isBossFight;
    public bool isLeaveBoss;

    /// <summary>
    /// PlayerPrefs key under which the UserData JSON is saved and loaded.
    /// </summary>
    private const string saveKey = "UserData";
    /// <summary>
    /// Held so NextEnemy can cancel a spawn still waiting before starting another.
    /// </summary>
    private Coroutine nextEnemyCoroutine;

    void Start ()
    {
        state = GameplayState.INIT;
        if (PlayerPrefs.HasKey (saveKey))
        {
            // A saved game is rebuilt from its JSON and then passed to ProcessLoadGameData; only a
            // new game creates the main hero here.
            userData = JsonConvert.DeserializeObject<UserData> (PlayerPrefs.GetString (saveKey));
            userData.ProcessLoadGameData ();
        }
        else
        {
            userData = new UserData ();
            // Times are stored as DateTime.ToBinary longs and read back with FromBinary.
            userData.firstPlayTime = DateTime.Now.ToBinary ();
            CreateMainHero ();
        }
        // The daily quests start again on the first start of a new day.
        if (userData.lastQuestTime == -1 || DateTime.FromBinary (userData.lastQuestTime).Date < DateTime.Now.Date)
        {
            foreach (QuestModel quest in listDailyQuest)
            {
                quest.Reset ();
            }
            userData.lastQuestTime = DateTime.Now.ToBinary ();
        }
        // Runs for the object's lifetime, dealing the enemy's dot once a second.
        StartCoroutine (DealDot ());
        CreateEnemy ();
    }

    #region Battle
    /// <summary>
    /// Without an enemy a tap does nothing. Otherwise it raises DoTap, plays the player's attack,
    /// deals the player's dpt with the damage text shown, sends OnTap to every skill and counts one
    /// TAP for the quests.
    /// </summary>
    public void Tap ()
    {
        if (currentEnemy == null)
        {
            return;
        }
        Raise (DoTap);
        playerHeroEntry.heroController.Attack ();
        DoDamage (playerHeroEntry.heroModel.dpt, playerHeroEntry.heroModel, 0, true);
        // The loop runs on a copy so a skill may change listSkill while the skills are told.
        foreach (Skill skill in listSkill.ToArray ())
        {
            skill.gameObject.SendMessage ("OnTap");
        }
        CompleteQuest (QuestOperateType.TAP, 1);
    }

    /// <summary>
    /// Crit chances are percents; a crit multiplies by 1 plus the crit bonuses of the hero, the
    /// team and the enemy. heroModel may be null for damage of no hero.
    /// </summary>
    public void DoDamage (double damage, HeroModel heroModel, double extraCriChance = 0, bool showDamage = false)
    {
        if (currentEnemy == null)
        {
            return;
        }
        EnemyModel enemy = currentEnemy.enemyModel;
        double heroCriChance = heroModel != null ? heroModel.criChance : 0;
        // Chances are summed as percents against a roll from 0 to 100: hero 10, enemy 5 and extra
        // 0 crit when the roll is below 15.
        bool isCritical = AbUtilRand.RandRange (0, 100) < heroCriChance + enemy.criChance + extraCriChance;
        if (isCritical)
        {
            // Crit bonuses add up: hero xCriDmg 1, teamCriDamage 0.5 and enemy 0 give ×2.5.
            damage *= 1 + (heroModel != null ? heroModel.xCriDmg : 0) + teamCriDamage + enemy.xCriDmg;
        }
        if (isBossFight && heroModel != null)
        {
            // The boss bonus applies only to a hero's damage, not to dot.
            damage *= 1 + heroModel.xBossDmg;
        }
        // teamDamage 0.2 with enemy xDamage 1 gives ×1.2, applied after the crit and boss factors.
        damage *= (1 + teamDamage) * enemy.xDamage;
        if (showDamage)
        {
            GameObject damageTextGo = Instantiate (damageTextPrefab, currentEnemy.transform.position + Vector3.up, Quaternion.identity);
            damageTextGo.GetComponent<DamageText> ().ShowDamage ((isCritical ? "CRITICAL " : "") + HumanReadableValueCount (damage));
            // The damage text is destroyed after one second.
            Destroy (damageTextGo, 1f);
        }
        enemy.currentHp -= damage;
        currentEnemy.Hurt ();
        // Each hit ends in the death check, so any damage that brings hp to 0 or below kills at
        // once.
        CheckEnemyIsDead ();
    }

    public void CheckEnemyIsDead ()
    {
        if (currentEnemy == null || currentEnemy.enemyModel.currentHp > 0)
        {
            return;
        }
        // Hp is clamped to 0 before the skills are told.
        currentEnemy.enemyModel.currentHp = 0;
        // Skills read the dying enemy through currentEnemy.
        foreach (Skill skill in listSkill.ToArray ())
        {
            skill.OnEnemyDie ();
        }
        SpawnGoldCoinWithCoinCount (currentEnemy.enemyModel.goldDrop, coinCount);
        TapEnemyController deadEnemy = currentEnemy;
        // Cleared before Die so calls made during the death, and the dot loop, find no enemy and
        // return early.
        currentEnemy = null;
        deadEnemy.Die ();
        if (isBossFight)
        {
            isBossFight = false;
            gameWidget.StopCountDownBossFight ();
            CompleteQuest (QuestOperateType.BOSS_DEFEAT, 1);
            // The boss chest is worth the boss's gold drop.
            CreateTreasure (new TreasureModel ("Boss Chest", TreasureType.GOLD, deadEnemy.enemyModel.goldDrop, 2, true), false);
            waveCount = 1;
            totalWaveCount++;
            bossWaveCount++;
            totalBossWaveCount++;
            // With maxBossWaveCount 5, beating the fifth boss makes bossWaveCount 6, which resets
            // it to 1, moves to the next stage and sets CHANGE_STAGE for a longer wait.
            if (bossWaveCount > maxBossWaveCount)
            {
                bossWaveCount = 1;
                stageIndex++;
                state = GameplayState.CHANGE_STAGE;
            }
        }
        else if (!isLeaveBoss)
        {
            // After the last wave comes the boss; a boss that left keeps the last wave going.
            if (waveCount >= maxWaveCount)
            {
                // waveCount stays at its maximum, so the next enemy that CreateEnemy makes is the
                // boss.
                isBossFight = true;
            }
            else
            {
                waveCount++;
                totalWaveCount++;
            }
        }
        // While a boss has left, none of the counters moved, so the repeated last wave keeps the
        // same hp and gold.
        Raise (UpdateWave);
        NextEnemy ();
    }

    /// <summary>
    /// The boss's time is up: it leaves, and the last wave repeats until FightBoss.
    /// </summary>
    public void LeaveBoss ()
    {
        if (isBossFight)
        {
            SwitchBossFight (false);
        }
    }

    public void FightBoss ()
    {
        if (isLeaveBoss)
        {
            SwitchBossFight (true);
        }
    }

    /// <summary>
    /// The enemy on the field goes at once and the next one comes: the boss or the last wave.
    /// </summary>
    private void SwitchBossFight (bool isFight)
    {
        // After this exactly one of isBossFight and isLeaveBoss is true.
        isBossFight = isFight;
        isLeaveBoss = !isFight;
        if (currentEnemy != null)
        {
            TapEnemyController enemy = currentEnemy;
            currentEnemy = null;
            // Vanish instead of Die: no coins drop, skills aren't told and no counter moves.
            enemy.Vanish ();
        }
        Raise (UpdateWave);
        NextEnemy ();
    }

    private void NextEnemy ()
    {
        // CHANGE_STAGE is kept so WaitForNextEnemy waits 2 seconds instead of 0.25.
        if (state != GameplayState.CHANGE_STAGE)
        {
            state = GameplayState.STANDBY;
        }
        if (nextEnemyCoroutine != null)
        {
            // A pending spawn is cancelled so only one enemy is created.
            StopCoroutine (nextEnemyCoroutine);
        }
        nextEnemyCoroutine = StartCoroutine (WaitForNextEnemy ());
    }

    IEnumerator WaitForNextEnemy ()
    {
        yield return new WaitForSeconds (state == GameplayState.CHANGE_STAGE ? 2f : 0.25f);
        CreateEnemy ();
    }

    private void CreateEnemy ()
    {
        // level follows the total boss count and sets the gold; hp follows totalWaveCount: base
        // 10, factor 1.1 and totalWaveCount 3 give 13.31 hp, or 133.1 for a boss.
        int level = totalBossWaveCount;
        double hp = enemyHpBase * Math.Pow (enemyHpIncreasement, totalWaveCount);
        double gold = enemyGoldBase * Math.Pow (enemyGoldIncreasement, level);
        // A boss has ten times the hp and drops ten times the gold.
        if (isBossFight)
        {
            hp *= 10;
            gold *= 10;
        }
        GameObject enemyGo = Instantiate (enemyPrefab, enemyPosition.position, enemyPosition.rotation);
        currentEnemy = enemyGo.GetComponent<TapEnemyController> ();
        currentEnemy.Init (new EnemyModel (level, hp, gold));
        // BATTLE also ends a CHANGE_STAGE state.
        state = GameplayState.BATTLE;
        if (isBossFight)
        {
            // Each boss spawn starts a new countdown of bossFightTime.
            gameWidget.StartCountDownBossFight (bossFightTime);
        }
        // Skills are told after currentEnemy is set, so they see the new enemy.
        foreach (Skill skill in listSkill.ToArray ())
        {
            skill.OnEnemyAppear ();
        }
    }

    IEnumerator DealDot ()
    {
        while (true)
        {
            yield return new WaitForSeconds (1f);
            if (currentEnemy != null && currentEnemy.enemyModel.dot > 0)
            {
                // Dot passes no hero: only the enemy's crit chance counts, with no boss bonus and
                // no damage text.
                DoDamage (currentEnemy.enemyModel.dot, null);
            }
        }
    }

    private static void Raise (MainEvent mainEvent)
    {
        if (mainEvent != null)
        {
            mainEvent ();
        }
    }
    #endregion

    #region Gold and diamonds
    public void SpawnGoldCoinWithCoinCount (double gold, int count)
    {
        // At a death currentEnemy is still set, so coins start at the dying enemy; with no enemy
        // on the field they start at enemyPosition.
        Vector3 position = currentEnemy != null ? currentEnemy.transform.position : enemyPosition.position;
        for (int i = 0; i < count; i++)
        {
            GameObject coinGo = Instantiate (coinPrefab, position + new Vector3 (AbUtilRand.RandRange (-0.5f, 0.5f), 0.5f, 0), Quaternion.identity);
            // Gold is split evenly: 100 gold over 5 coins is 20 a coin.
            coinGo.GetComponent<Coin> ().Init (gold / count, gameWidget.coinTarget, AbUtilRand.RandRange (0.5f, 1f));
        }
    }

    public void AddGold (double gold)
    {
        userData.gold += gold;
        Raise (UpdateGold);
    }

    public void UseGold (double gold)
    {
        // Spending goes through AddGold with a negative amount, so UpdateGold fires for it too.
        AddGold (-gold);
    }

    public void AddDiamond (double diamond)
    {
        userData.diamond += diamond;
        Raise (UpdateDiamond);
    }

    public void UseDiamond (double diamond)
    {
        AddDiamond (-diamond);
    }

    /// <summary>
    /// Short text for a value, e.g. 1500 gives 1.5K and 2300000 gives 2.3M; under 1, two decimals.
    /// </summary>
    public string HumanReadableValueCount (double value)
    {
        string[] units = { "", "K", "M", "B", "T" };
        int unit = 0;
        // Divides by 1000 until under 1000 or at T, the last unit: 2300000 gives 2.3M and 5e15
        // gives 5000T; Abs lets negative values shrink too.
        while (Math.Abs (value) >= 1000 && unit < units.Length - 1)
        {
            value /= 1000;
            unit++;
        }
        // Under 1 it keeps two decimals, so 0.456 gives 0.46; otherwise one, dropping a trailing
        // zero, so 1500 gives 1.5K.
        return value.ToString (Math.Abs (value) < 1 ? "0.##" : "0.#") + units [unit];
    }
    #endregion

    #region Heroes and skills
    public void CreateMainHero ()
    {
        GameObject heroGo = Instantiate (playerPrefab, playerPosition.position, playerPosition.rotation);
        playerHeroEntry.heroController = heroGo.GetComponent<TapCharacterController> ();
        playerHeroEntry.Init ();
        playerHeroEntry.heroController.StartActive ();
    }

    public void CreateHero (HeroModel heroModel)
    {
        // The entry and the place are looked up by heroTag, and the ally prefab is placed at that
        // tag's HeroPosition.
        HeroEntry heroEntry = listHeroEntry.Find (x => x.heroModel.heroTag == heroModel.heroTag);
        Transform heroTransform = listHeroPosition.Find (x => x.heroTag == heroModel.heroTag).heroTransform;
        GameObject heroGo = Instantiate (allyPrefab, heroTransform.position, heroTransform.rotation);
        heroEntry.heroController = heroGo.GetComponent<TapCharacterController> ();
        heroEntry.Init ();
        heroEntry.heroController.StartActive ();
    }

    /// <summary>
    /// A hero just bought joins the battle.
    /// </summary>
    public void LevelUpHero (HeroModel heroModel)
    {
        // Only the first level of a hero other than the player spawns it; later levels and the
        // player spawn nothing.
        if (heroModel.heroTag != HeroTag.PLAYER && heroModel.level == 1)
        {
            CreateHero (heroModel);
        }
    }

    public void LevelUpSkill (SkillModel skillModel, HeroModel heroModel)
    {
        // Skills are keyed by scriptName, so there is at most one per script; a repeat level-up
        // updates the existing one.
        Skill skill = listSkill.Find (x => x.skillModel.scriptName == skillModel.scriptName);
        if (skill != null)
        {
            skill.UpdateSkillModel (skillModel);
        }
        else
        {
            CreateSkill (skillModel, heroModel);
        }
    }

    public void CreateSkill (SkillModel skillModel, HeroModel heroModel)
    {
        GameObject skillGo = new GameObject (skillModel.scriptName);
        skillGo.transform.parent = transform;
        // The component type is resolved from scriptName with Type.GetType and added to a child of
        // Main.
        Skill skill = (Skill)skillGo.AddComponent (Type.GetType (skillModel.scriptName));
        skill.Init (skillModel, heroModel);
        listSkill.Add (skill);
    }
    #endregion

    #region Quests, specials, treasure, ads and store
    public void CompleteQuest (string questName, int count)
    {
        AddQuestProgress (x => x.questName == questName, count);
    }

    public void CompleteQuest (QuestOperateType operateType, int count)
    {
        AddQuestProgress (x => x.operateType == operateType, count);
    }

    private void AddQuestProgress (Predicate<QuestModel> match, int count)
    {
        foreach (QuestModel quest in listDailyQuest.FindAll (match))
        {
            // Progress stops at the target: current 98, target 100 and count 5 give 100.
            quest.current = Math.Min (quest.current + count, quest.target);
        }
        Raise (UpdateQuest);
    }

    /// <summary>
    /// Pays a complete quest's reward in diamonds, once.
    /// </summary>
    public void ClaimQuest (QuestModel quest)
    {
        if (quest.current >= quest.target && !quest.isClaim)
        {
            // isClaim is set before paying, so a second claim pays nothing.
            quest.isClaim = true;
            AddDiamond (quest.reward);
            Raise (UpdateQuest);
        }
    }

    public SpecialSkill GetSpecialSkill (SpecialSkillModel specialSkillModel)
    {
        // Found by model reference and made on first request, so each model has one SpecialSkill.
        SpecialSkill specialSkill = listSpecialSkill.Find (x => x.specialSkillModel == specialSkillModel);
        if (specialSkill == null)
        {
            GameObject specialSkillGo = new GameObject (specialSkillModel.scriptName);
            specialSkillGo.transform.parent = transform;
            specialSkill = (SpecialSkill)specialSkillGo.AddComponent (Type.GetType (specialSkillModel.scriptName));
            specialSkill.Init (specialSkillModel);
            listSpecialSkill.Add (specialSkill);
        }
        return specialSkill;
    }

    public void CreateTreasure (TreasureModel treasureModel, bool isAutoOpen)
    {
        GameObject treasureGo = Instantiate (treasurePrefab, enemyPosition.position, enemyPosition.rotation);
        treasureGo.GetComponent<Treasure> ().Init (treasureModel, isAutoOpen);
    }

    public void SpawnGoldCoinInTreasure (double gold)
    {
        // A chest drops twice coinCount coins, 10 with the default 5, splitting the same sum.
        SpawnGoldCoinWithCoinCount (gold, coinCount * 2);
    }

    public void ShowGoogleAd ()
    {
        AdService.ShowInterstitial ();
    }

    /// <summary>
    /// A chest that pays through an ad pays value times xValue once the ad is watched.
    /// </summary>
    public void ShowAdController (TreasureModel treasureModel)
    {
        // Coins come only in the callback, after the rewarded ad.
        AdService.ShowRewarded (() => SpawnGoldCoinInTreasure (treasureModel.value * treasureModel.xValue));
    }

    public void PurchaseAndroidStore (string productId)
    {
        BillingService.Purchase (productId, OnPurchaseProcess);
    }

    private void OnPurchaseProcess (string productId, GooglePurchaseState purchaseState)
    {
        DiamondModel diamondModel = listDiamondModel.Find (x => x.productId == productId);
        // Unknown product ids, or states other than PURCHASED, add nothing.
        if (purchaseState == GooglePurchaseState.PURCHASED && diamondModel != null)
        {
            AddDiamond (diamondModel.diamonds);
        }
    }
    #endregion

    #region Save
    void OnApplicationPause (bool isPause)
    {
        // Saved when the app pauses and when it quits.
        if (isPause)
        {
            SaveGameData ();
        }
    }

    void OnApplicationQuit ()
    {
        SaveGameData ();
    }

    private void SaveGameData ()
    {
        userData.PrepareForSaveGameData ();
        PlayerPrefs.SetString (saveKey, JsonConvert.SerializeObject (userData));
        PlayerPrefs.Save ();
    }
    #endregion
}
