/*
 * Plays a guillotine animation that throws two projectiles and may then execute a weakened enemy.
 * At the state's start, OnBegin fires OnDoActive and waits for 37% and 56% of the layer-0
 * animation. Each throw flies for 0.8 s before dealing damage. OnEnd, 1.6 s after the start, tries
 * the execute and releases the hero.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;


public class UltraGuilotine : Skill
{
    private static int ultraGuilotineHash = Animator.StringToHash("Base Layer.UltraGuilotine");

    protected override void OnActiveProcess(EnemyModel enemy)
    {
        heroController.stateEventHandle.RegisterOnStateBegin(ultraGuilotineHash, OnBegin);
        heroController.isUseSkill = true;
        heroController.animator.SetTrigger("isUltraGuilotine");
    }

    void OnBegin()
    {
        OnDoActive();
        StartCoroutine(WaitToThrow(.37f));
        StartCoroutine(WaitToThrow(.56f));
        Invoke("OnEnd", 1.6f);
    }

    IEnumerator WaitToThrow(float actionTime)
    {
        // normalizedTime is the fraction of the current layer-0 state played so far, checked once
        // per frame until it reaches actionTime.
        while (heroController.animator.GetCurrentAnimatorStateInfo(0).normalizedTime < actionTime)
        {
            yield return null;
        }

        Throw();
    }

    void Throw()
    {
        if (Main.instance.currentEnemy != null)
        {
            var fxGo = Instantiate(Resources.Load<GameObject>("SkillPrefabs/Skill_" + skillModel.scriptName)
                , heroController.fxBeamSpawnPos.transform.position, heroController.fxBeamSpawnPos.transform.rotation);

            // The tween targets the enemy's position at throw time plus 0.5 up. It lasts 1 s, but
            // the object is destroyed at 0.8 s, when the hit lands.
            fxGo.transform.DOMove(Main.instance.currentEnemy.transform.position + new Vector3(0, 0.5f, 0), 1)
                .SetEase(Ease.OutQuad);

            Destroy(fxGo, 0.8f);

            Invoke("HitEnemy", 0.8f);
        }
    }

    void HitEnemy()
    {
        // Each throw deals dps × 2.5, so the two throws together deal 5 × dps.
        var damage = heroModel.dps * 5d / 2d;

        Main.instance.DoDamage(damage, heroModel, 0, true);

        MasterAudio.PlaySound("sfx_beamHit", 1);
    }

    void OnEnd()
    {
        if (Main.instance.currentEnemy != null)
        {
            var chance = 0f;
            if (skillModel.value >= Main.instance.currentEnemy.enemyModel.level)
            {
                chance = 100f;
            }
            else
            {
                chance = 60f - (Main.instance.currentEnemy.enemyModel.level - (float)skillModel.value) * 10f;
            }

            var roll = AbUtilRand.RandRange(0f, 100f);
            if (roll <= chance)
            {
                // With maxHp 1000 and currentHp 150 the ratio is 0.15, under 0.2, so HP is set to
                // 0 and the death check runs. At 250 HP nothing happens.
                if (Main.instance.currentEnemy.enemyModel.currentHp / Main.instance.currentEnemy.enemyModel.maxHp <
                    0.2)
                {
                    Main.instance.currentEnemy.enemyModel.currentHp = 0;
                    Main.instance.CheckEnemyIsDead();
                }
            }
        }

        heroController.stateEventHandle.UnRegisterOnStateBegin(ultraGuilotineHash, OnBegin);
        heroController.isUseSkill = false;
    }

    public override float GetActiveTime()
    {
        return 2;
    }
}
