/*
 * Adds the skill value to the hero's xCriDmg when the passive is added. Removal subtracts the
 * value for the current level or for the level below.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using Core;
using DG.Tweening;

public class AtomicPunch : Skill
{
    protected override void OnRemoveRemainPassiveProcess()
    {
        double val = skillModel.GetValueByLevel(skillModel.level);
        heroModel.xCriDmg -= val;
    }

    protected override void OnRemovePassiveProcess()
    {
        double val = skillModel.GetValueByLevel(skillModel.level - 1);
        heroModel.xCriDmg -= val;
    }

    protected override void OnAddPassiveProcess()
    {
        heroModel.xCriDmg += skillModel.value;
    }
}
