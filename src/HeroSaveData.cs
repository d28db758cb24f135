/*
 * Snapshot of a hero for saving, holding its name, its level and one SkillSaveData per skill, all
 * built from a HeroModel.
 */
using System;
using System.Collections.Generic;

public class HeroSaveData
{
    public String name;
    public int level;
    public List<SkillSaveData> listSkillSaveData = new List<SkillSaveData>();

    public HeroSaveData()
    {
    }

    public HeroSaveData(HeroModel heroModel)
    {
        this.name = heroModel.name;
        this.level = heroModel.level;
        // One entry is added per skill, in list order.
        foreach (SkillModel skillModel in heroModel.listSkillModel)
        {
            SkillSaveData skillSaveData = new SkillSaveData(skillModel);
            listSkillSaveData.Add(skillSaveData);
        }
    }
}
