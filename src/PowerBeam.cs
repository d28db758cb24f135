/*
 * Passive boost to Main's teamCriDamage rather than to one hero's model: skillModel.value is added
 * on add, and a level's value is subtracted on removal.
 */
using UnityEngine;

public class PowerBeam : Skill
{
    protected override void OnRemoveRemainPassiveProcess()
    {
        double valueByLevel = skillModel.GetValueByLevel(skillModel.level);
        MonoSingleton<Main>.instance.teamCriDamage -= valueByLevel;
    }

    protected override void OnRemovePassiveProcess()
    {
        // The model already holds the new level, so level-1 undoes the bonus currently applied to
        // the team.
        double valueByLevel = skillModel.GetValueByLevel(skillModel.level-1);
        MonoSingleton<Main>.instance.teamCriDamage -= valueByLevel;
    }

    protected override void OnAddPassiveProcess()
    {
        MonoSingleton<Main>.instance.teamCriDamage += skillModel.value;
    }
}
