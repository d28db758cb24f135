/*
 * Runs an attack on a cooldown loop. When the cooldown ends it plays the AceSlash animation and
 * throws a projectile once that animation is 70% through. One second after the state begins it
 * deals dps × value damage, rolls a damage-over-time chance and restarts the cooldown. isUseSkill
 * marks the hero busy from the trigger until OnEnd.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using Core;
using DG.Tweening;

public class AceSlash : Skill
{
    static int actionHash = Animator.StringToHash("Base Layer.AceSlash");

    protected override void OnInitProcess()
    {
        StartCoolDown();
    }

    protected override void OnCoolDownProcess(EnemyModel enemy)
    {
        // Registered before the trigger so the start of the state is caught; OnEnd unregisters it.
        heroController.stateEventHandle.RegisterOnStateBegin(actionHash, OnBegin);
        heroController.isUseSkill = true;
        heroController.animator.SetTrigger("isAceSlash");
    }

    void OnBegin()
    {
        StartCoroutine(WaitToThrow(0.7f));
        Invoke("OnEnd", 1);
    }

    IEnumerator WaitToThrow(float actionTime)
    {
        while (heroController.animator.GetCurrentAnimatorStateInfo(0).normalizedTime < actionTime)
        {
            yield return null;
        }
        Throw();
    }

    void Throw()
    {
        if (MonoSingleton<Main>.instance.currentEnemy != null)
        {
            var go = Instantiate(Resources.Load<GameObject>("SkillPrefabs/" + "Skill_" + skillModel.scriptName), heroController.fxBeamSpawnPos.transform.position, heroController.fxBeamSpawnPos.transform.rotation);
            // Reaches half a unit above the enemy in one second; the hit lands at 0.8 s, before
            // the object is destroyed at 1 s.
            go.transform.DOMove(MonoSingleton<Main>.instance.currentEnemy.transform.position + new Vector3(0, 0.5f, 0), 1).SetEase(Ease.Linear);
            Destroy(go, 1);
            Invoke("HitEnemy", 0.8f);
        }
    }

    void HitEnemy()
    {
        double damage = heroModel.dps * 5;
        MonoSingleton<Main>.instance.DoDamage(damage, heroModel);
        MasterAudio.PlaySound("sfx_beamHit");
    }

    void OnEnd()
    {
        if (MonoSingleton<Main>.instance.currentEnemy != null)
        {
            float per = 0f;
            // Percent chance: 100 once the skill value reaches the enemy level, otherwise 60 minus
            // 10 per level of gap, e.g. value 3 against level 5 gives 40.
            if (skillModel.value >= MonoSingleton<Main>.instance.currentEnemy.enemyModel.level)
            {
                per = 100;
            }
            else
            {
                per = 60 - (MonoSingleton<Main>.instance.currentEnemy.enemyModel.level - (float)skillModel.value) * 10;
            }
            float val = AbUtilRand.RandRange(0f, 100f);
            if (val <= per)
            {
                MonoSingleton<Main>.instance.currentEnemy.enemyModel.dot += heroModel.dps;
            }
        }

        heroController.stateEventHandle.UnRegisterOnStateBegin(actionHash, OnBegin);
        MonoSingleton<Main>.instance.DoDamage(heroModel.dps * skillModel.value, heroModel);
        heroController.isUseSkill = false;
        StartCoolDown();
    }
}
