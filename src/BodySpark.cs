/*
 * Adds the skill value to the hero's criChance when the passive is added. Removal subtracts the
 * value for the current level or for the previous level.
 */
using UnityEngine;
using Core;

public class BodySpark : Skill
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
