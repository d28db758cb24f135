/*
 * Throws an eye projectile on activation. The hero is marked busy and the EyeSlugger animation is
 * triggered; when that state begins OnDoActive runs. At 70% of the animation the projectile is
 * spawned at the head point, which is then hidden. 0.35 s later the damage is dealt, the head
 * point is shown again and the hero is freed.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using Core;
using DG.Tweening;

public class EyeSlugger : Skill
{
    static int eyeSluggerHash = Animator.StringToHash("Base Layer.EyeSlugger");
    protected override void OnActiveProcess(EnemyModel enemy)
    {
        heroController.stateEventHandle.RegisterOnStateBegin(eyeSluggerHash, OnBeginEyeSlugger);
        heroController.isUseSkill = true;
        heroController.animator.SetTrigger("isEyeSlugger");
    }

    void OnBeginEyeSlugger()
    {
        OnDoActive();
        //击中敌人
        StartCoroutine(WaitToThrowSlugger());
    }

    IEnumerator WaitToThrowSlugger()
    {
        while (heroController.animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.7f)
        {
            yield return null;
        }
        ThrowEyeSlugger();
    }

    void ThrowEyeSlugger()
    {
        var go = Instantiate(Resources.Load<GameObject>("SkillPrefabs/" + "Skill_" + skillModel.scriptName), heroController.fxHeadSpawnPos.transform.position, heroController.fxHeadSpawnPos.transform.rotation);
        heroController.fxHeadSpawnPos.SetActive(false);
        MasterAudio.PlaySound("sfx_seven_eyesluger");
        Destroy(go, 0.35f);
        Invoke("OnEndEyeSlugger", 0.35f);
    }

    void OnEndEyeSlugger() {
        heroController.stateEventHandle.UnRegisterOnStateBegin(eyeSluggerHash, OnBeginEyeSlugger);

        //多重投掷加成
        double multiEyeSluggerVal = 0;
        // The value of the MultiEyeSlugger skill, matched by scriptName, goes to DoDamage as an
        // extra argument; it stays 0 when that skill is absent.
        var multiSkill = MonoSingleton<Main>.instance.listSkill.Find(x => x.skillModel.scriptName.Equals("MultiEyeSlugger"));
        if (multiSkill != null)
        {
            multiEyeSluggerVal = multiSkill.skillModel.value;
        }

        // E.g. value 50 gives 10.5 × dps.
        double damage = heroModel.dps * (10 + skillModel.value / 100);
        MonoSingleton<Main>.instance.DoDamage(damage, heroModel, multiEyeSluggerVal);
        heroController.fxHeadSpawnPos.SetActive(true);
        heroController.isUseSkill = false;
    }

    /// <summary>
    /// Fixed at 2 whatever the level.
    /// </summary>
    public override float GetActiveTime()
    {
        return 2;
    }
}
