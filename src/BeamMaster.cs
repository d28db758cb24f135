/*
 * Adds the skill value to the hero's xReduceCoolDown when the passive is added. Removal subtracts
 * the value for the current level or the level below.
 */
using UnityEngine;
using Core;

public class BeamMaster : Skill
{
    protected override void OnRemoveRemainPassiveProcess()
    {
        double val = skillModel.GetValueByLevel(skillModel.level);
        heroModel.xReduceCoolDown -= val;
    }

    protected override void OnRemovePassiveProcess()
    {
        double val = skillModel.GetValueByLevel(skillModel.level - 1);
        heroModel.xReduceCoolDown -= val;
    }

    protected override void OnAddPassiveProcess()
    {
        heroModel.xReduceCoolDown += skillModel.value;
    }
}
