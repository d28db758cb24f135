/*
 * Passive boost to heroModel.xBossDmg: adding the skill adds skillModel.value, and each remove
 * hook subtracts the value GetValueByLevel gives for a level.
 */
using UnityEngine;

public class FlouroscopeRay : Skill
{
    protected override void OnRemoveRemainPassiveProcess()
    {
        double valueByLevel = skillModel.GetValueByLevel(skillModel.level);
        heroModel.xBossDmg -= valueByLevel;
    }

    protected override void OnRemovePassiveProcess()
    {
        // Skill.UpdateSkillModel stores the new model before calling this, so level-1 is the level
        // whose bonus is still on the hero.
        double valueByLevel = skillModel.GetValueByLevel(skillModel.level-1);
        heroModel.xBossDmg -= valueByLevel;
    }

    protected override void OnAddPassiveProcess()
    {
        heroModel.xBossDmg += skillModel.value;
    }
}
