/*
 * Holds a skill's serializable settings and state and derives its value and cost for a level.
 * SkillSaveData copies the name, level and the running skill's lastActiveTime for saving.
 */
using System;
using Core;

[Serializable]
public class SkillModel
{
    public string name;
    public string detail;
    public int level;
    public double value;
    public double goldBase;
    public double goldIncreasement;
    public double valueBase;
    public double valueIncreasement;
    public SkillFormulaType formulaType;
    public double beginValue;
    public string scriptName;
    public double beginPrice;
    public double xPrice;
    public SkillType type;
    public float coolDownTime;
    public long lastActiveTime;
    
    public double GetValueByLevel(int levelVal)
    {
        double val = 0;
        if (formulaType == SkillFormulaType.SUM)
        {
            // SUM is linear from level 1: base 10 with step 2 gives 14 at level 3. Other formulas
            // are geometric from level 0, e.g. base 10 and factor 1.5 give 22.5 at level 2.
            val = valueBase + valueIncreasement * (levelVal - 1);
        }
        else
        {
            val = valueBase * Math.Pow(valueIncreasement, levelVal);
        }
        return val;
    }

    public double GetCostByLevel(int levelVal)
    {
        // Geometric in level; level 0 costs goldBase.
        return goldBase * Math.Pow(goldIncreasement, levelVal);
    }
}

[Serializable]
public class SkillSaveData
{
    public string name;
    public int level;
    public long lastActiveTime;

    public SkillSaveData()
    {
    }

    public SkillSaveData(SkillModel skillModel)
    {
        name = skillModel.name;
        level = skillModel.level;

        var skill = MonoSingleton<Main>.instance.listSkill.Find(x => x.skillModel.name == skillModel.name);
        if (skill != null)
            lastActiveTime = skill.skillModel.lastActiveTime;
        else
            lastActiveTime = -1;
    }
}
