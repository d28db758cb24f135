/*
 * Runs a projectile attack on a cooldown loop, using the AceSlash animation state and trigger.
 * When the cooldown ends it plays that animation and throws a projectile at 70% of it. One second
 * after the state begins it rolls a chance to finish off an enemy below 20% health, then frees the
 * hero and restarts the cooldown.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using Core;
using DG.Tweening;

public class CrescentShot : Skill
{
    /// <summary>
    /// Uses the AceSlash state path, so OnBegin fires whenever the hero enters that state while
    /// this handler is registered.
    /// </summary>
    static int actionHash = Animator.StringToHash("Base Layer.AceSlash");

    protected override void OnInitProcess()
    {
        StartCoolDown();
    }

    protected override void OnCoolDownProcess(EnemyModel enemy)
    {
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
        // Polls once per frame until the current state on layer 0 passes 70% of its length.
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
            go.transform.DOMove(MonoSingleton<Main>.instance.currentEnemy.transform.position + new Vector3(0, 0.5f, 0), 1).SetEase(Ease.Linear);
            Destroy(go, 1);
            // Deals a hit of five times dps at 0.8 s, just before the projectile is destroyed.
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
            //秒杀几率
            float per = 0f;
            if (skillModel.value >= MonoSingleton<Main>.instance.currentEnemy.enemyModel.level)
            {
                per = 100;
            }
            else
            {
                per = 60 - (MonoSingleton<Main>.instance.currentEnemy.enemyModel.level - (float)skillModel.value) * 10;
            }
            float val = AbUtilRand.RandRange(0f, 100f);
            // Kills only if the roll passes and health is under a fifth, e.g. 150 of 1000; at 20%
            // or above nothing happens.
            if (val <= per && MonoSingleton<Main>.instance.currentEnemy.enemyModel.currentHp / MonoSingleton<Main>.instance.currentEnemy.enemyModel.maxHp < 0.2)
            {
                MonoSingleton<Main>.instance.currentEnemy.enemyModel.currentHp = 0;
                MonoSingleton<Main>.instance.CheckEnemyIsDead();
            }
        }

        heroController.stateEventHandle.UnRegisterOnStateBegin(actionHash, OnBegin);
        heroController.isUseSkill = false;
        StartCoolDown();
    }
}
