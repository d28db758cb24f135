/*
 * A passive that adds the skill's value to Main.instance.teamDamage. The remove hooks subtract
 * GetValueByLevel for the current level or for level − 1.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;


public class XRayVision : Skill
{
    #region Passive event

    protected override void OnRemoveRemainPassiveProcess()
    {
        var value = skillModel.GetValueByLevel(skillModel.level);
        Main.instance.teamDamage -= value;
    }

    protected override void OnRemovePassiveProcess()
    {
        var value = skillModel.GetValueByLevel(skillModel.level - 1);
        Main.instance.teamDamage -= value;
    }

    protected override void OnAddPassiveProcess()
    {
        Main.instance.teamDamage += skillModel.value;
    }

    #endregion
}
