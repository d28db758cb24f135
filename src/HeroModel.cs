/*
 * Serializable hero data whose cost grows geometrically with level; dpt and dps are computed from
 * that cost on every read. Load copies a saved level and per-index skill state onto this
 * configured hero and recomputes each skill's value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class HeroModel
{
    public String name;
    public String detail;
    public HeroTag heroTag;
    public HeroTag requireHeroTag;
    public int requireHeroLevel;
    public int level;

    private double _dpt;
    public double dpt 
    { 
        get { 
            return GetDPTByLevel(level);
        }
        set{_dpt = value;}
    }
    private double _dps;
    public double dps 
    { 
        get{
            return GetDPSByLevel(level);
        }
        set{_dps = value;}
    }
    public double goldBase;
    public double goldIncreasement;
    public double valueBase;
    public double valueIncreasement;
    public float attackWaitTime;
    public double criChance;
    public double xCriDmg;
    public double xBossDmg;
    public double xReduceCoolDown;
    public List<SkillModel> listSkillModel;
    public double GetDPTByLevel(int levelVal)
    {
        // dpt and dps both use this formula, for example a cost of 22.5 with valueIncreasement 0.1
        // gives 2.25.
        return GetCostByLevel(levelVal) * valueIncreasement;
    }
    
    public double GetDPSByLevel(int levelVal)
    {
        return GetCostByLevel(levelVal) * valueIncreasement;
    }

    public double GetCostByLevel(int levelVal)
    {
        // Level 0 costs exactly goldBase; for example, goldBase 10 and goldIncreasement 1.5 at
        // level 2 give 10 * 1.5^2 = 22.5.
        return goldBase * Math.Pow(goldIncreasement, levelVal);
    }

    public void Load(HeroModel saveHero)
    {
        level = saveHero.level;
        // Skills are matched by index, so saved skills past this list's count are ignored, and
        // skills past the save's count or null on either side keep their current state.
        for(int i=0;i<listSkillModel.Count;++i){
            if(saveHero.listSkillModel.Count >i){
                SkillModel saveSkillModel = saveHero.listSkillModel[i];
                if(saveSkillModel!=null){
                    SkillModel skillModel = listSkillModel[i];
                    if (skillModel != null)
                    {
                        skillModel.level = saveSkillModel.level;
                        skillModel.lastActiveTime = saveSkillModel.lastActiveTime;
                        // value is rebuilt from the restored level, not read from the save.
                        skillModel.value = skillModel.GetValueByLevel(skillModel.level);
                    }
                }
            }
        }
    }
}
