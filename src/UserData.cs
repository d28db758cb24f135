/*
 * A serializable progress snapshot. PrepareForSaveGameData copies wave, boss, stage, quest and
 * hero state from Main.instance into these fields and stamps lastSaveTime. ProcessLoadGameData
 * pushes the fields back into Main and rebuilds heroes and skills. Main.instance and its hero
 * entries must exist before either call. On load, the player hero is restored and created first.
 * Saved hero models are then matched to existing entries by heroTag, and every entry whose level
 * is above zero is created with its skills that have a level above zero.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UserData
{
    public double gold;
    public double diamond;
    public HeroModel playerHeroModel;
    public List<HeroModel> listHeroModel;
    public List<QuestModel> listDailyQuest;

    public int stageIndex;
    /// <summary>
    /// These defaults stay in place until PrepareForSaveGameData or deserialization overwrites
    /// them.
    /// </summary>
    public int waveCount = 1;
    public int totalWaveCount = 1;
    public int maxWaveCount = 5;
    public int bossWaveCount = 1;
    public int totalBossWaveCount = 1;
    public int maxBossWaveCount = 5;
    public bool isBossFight;
    public bool isLeaveBoss;

    /// <summary>
    /// A value of -1 marks a time that was never set. lastSaveTime holds DateTime.ToBinary output,
    /// which DateTime.FromBinary reads back.
    /// </summary>
    public long lastSaveTime = -1;
    public long lastQuestTime = -1;
    public long firstPlayTime = -1;
    public double dayOfPlaying = -1;

    public bool isEnableSound = true;
    public bool isEnableBGM = true;

    /// <summary>
    /// Prepares the save data.
    /// </summary>
    public void PrepareForSaveGameData()
    {
        waveCount = Main.instance.waveCount;
        totalWaveCount = Main.instance.totalWaveCount;
        maxWaveCount = Main.instance.maxWaveCount;
        bossWaveCount = Main.instance.bossWaveCount;
        totalBossWaveCount = Main.instance.totalBossWaveCount;
        maxBossWaveCount = Main.instance.maxBossWaveCount;
        isLeaveBoss = Main.instance.isLeaveBoss;
        isBossFight = Main.instance.isBossFight;

        stageIndex = Main.instance.stageIndex;

        // ToBinary keeps the local DateTimeKind along with the ticks.
        lastSaveTime = DateTime.Now.ToBinary();
        // Only the list reference is assigned, so later changes to Main's quest list show here
        // too.
        listDailyQuest = Main.instance.listDailyQuest;

        #region Prepare data Hero
        playerHeroModel = Main.instance.playerHeroEntry.heroModel;
        // The list is rebuilt on each save so entries from an earlier save do not remain.
        listHeroModel = new List<HeroModel>();
        foreach (HeroEntry item in Main.instance.listHeroEntry)
        {
            listHeroModel.Add(item.heroModel);
        }
        #endregion
    }

    /// <summary>
    /// Loads the save data.
    /// </summary>
    public void ProcessLoadGameData()
    {
        #region Process user data
        // Runs in the reverse direction to PrepareForSaveGameData, field for field.
        Main.instance.waveCount = waveCount;
        Main.instance.totalWaveCount = totalWaveCount;
        Main.instance.maxWaveCount = maxWaveCount;
        Main.instance.bossWaveCount = bossWaveCount;
        Main.instance.totalBossWaveCount = totalBossWaveCount;
        Main.instance.maxBossWaveCount = maxBossWaveCount;
        Main.instance.isLeaveBoss = isLeaveBoss;
        Main.instance.isBossFight = isBossFight;

        Main.instance.stageIndex = stageIndex;

        #endregion

        #region Process Quest
        Main.instance.listDailyQuest = listDailyQuest;
        #endregion

        #region Process Hero, skill
        // The model is loaded before CreateMainHero and the skill loop, so both see the saved
        // values.
        Main.instance.playerHeroEntry.heroModel.Load(playerHeroModel);
        Main.instance.CreateMainHero();
        foreach (SkillModel item in Main.instance.playerHeroEntry.heroModel.listSkillModel)
        {
            // Skills at level 0 are skipped, so only skills with a level above zero are created.
            if (item.level > 0)
            {
                Main.instance.CreateSkill(item, Main.instance.playerHeroEntry.heroModel);
            }
        }

        foreach (HeroModel item in listHeroModel)
        {
            // Each saved model needs an existing entry with the same heroTag. Find returns null
            // when none matches.
            HeroEntry entry = Main.instance.listHeroEntry.Find(x => x.heroModel.heroTag == item.heroTag);
            entry.heroModel.Load(item);
        }

        // This loop covers every entry, not only the saved ones, so any entry already above level
        // 0 is created as well.
        foreach (HeroEntry item in Main.instance.listHeroEntry)
        {
            if (item.heroModel.level > 0)
            {
                Main.instance.CreateHero(item.heroModel);
                foreach (SkillModel skillModel in item.heroModel.listSkillModel)
                {
                    if (skillModel.level > 0)
                    {
                        Main.instance.CreateSkill(skillModel, item.heroModel);
                    }
                }
            }
        }
        #endregion
    }
}
