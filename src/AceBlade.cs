/*
 * Raises the hero's critical chance by the skill value when the passive is added. On removal it
 * subtracts the value computed for either the current level or the level below.
 */
using UnityEngine;
using DG.Tweening;
using Core;

public class AceBlade : Skill
{
    protected override void OnRemoveRemainPassiveProcess()
    {
        double val = skillModel.GetValueByLevel(skillModel.level);
        heroModel.criChance -= val;
    }

    protected override void OnRemovePassiveProcess()
    {
        double val = skillModel.GetValueByLevel(skillModel.level - 1);
        heroModel.criChance -= val;
    }

    protected override void OnAddPassiveProcess()
    {
        heroModel.criChance += skillModel.value;
    }
}
