/*
 * A passive that adds the skill's value to the hero's criChance. The remove hooks subtract
 * GetValueByLevel at the current level or at level − 1.
 */
using UnityEngine;


public class ZoffyChop : Skill
{
    #region Passive event

    protected override void OnRemoveRemainPassiveProcess()
    {
        var value = skillModel.GetValueByLevel(skillModel.level);
        heroModel.criChance -= value;
    }

    protected override void OnRemovePassiveProcess()
    {
        var value = skillModel.GetValueByLevel(skillModel.level - 1);
        heroModel.criChance -= value;
    }

    protected override void OnAddPassiveProcess()
    {
        heroModel.criChance += skillModel.value;
    }

    #endregion
}
