/*
 * A passive that adds the skill's value to the hero's xCriDmg. The two removal hooks subtract the
 * value at the current level or at level − 1.
 */
using UnityEngine;


public class UltraKick : Skill
{
    protected override void OnRemoveRemainPassiveProcess()
    {
        var value = skillModel.GetValueByLevel(skillModel.level);
        heroModel.xCriDmg -= value;
    }

    protected override void OnRemovePassiveProcess()
    {
        var value = skillModel.GetValueByLevel(skillModel.level - 1);
        heroModel.xCriDmg -= value;
    }

    protected override void OnAddPassiveProcess()
    {
        heroModel.xCriDmg += skillModel.value;
    }
}
