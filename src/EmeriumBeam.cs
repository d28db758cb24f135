/*
 * Fires a beam from the head on a cooldown loop. When the cooldown ends it plays the EmeriumBeam
 * animation, and half a second after that state begins it may add five seconds to the boss fight
 * countdown. It then deals three times dps over ten hits, and two seconds later frees the hero and
 * restarts the cooldown.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using Core;
using DG.Tweening;

public class EmeriumBeam : Skill
{
    static int shootRayHash = Animator.StringToHash("Base Layer.EmeriumBeam");

    protected override void OnInitProcess()
    {
        StartCoolDown();
    }

    protected override void OnCoolDownProcess(EnemyModel enemy)
    {
        heroController.stateEventHandle.RegisterOnStateBegin(shootRayHash, OnBeginShootRay);
        heroController.isUseSkill = true;
        heroController.animator.SetTrigger("isEmeriumBeam");
    }

    void OnBeginShootRay()
    {
        Invoke("ShootRay", 0.5f);
    }

    void ShootRay()
    {
        if (MonoSingleton<Main>.instance.currentEnemy != null)
        {
            float per = 0f;
            if (skillModel.value >= MonoSingleton<Main>.instance.currentEnemy.enemyModel.level)
            {
                per = 100;
            }
            else
            {
                // Level-gap chance: value 5 against level 7 gives 40%, and a value of 7 or more
                // gives 100%.
                per = 60 - (MonoSingleton<Main>.instance.currentEnemy.enemyModel.level - (float)skillModel.value) * 10;
            }
            float val = AbUtilRand.RandRange(0f, 100f);
            if (val <= per)
            {
                MonoSingleton<Main>.instance.gameWidget.AddCountDownBossFightTime(5);
            }
        }

        // Fixed at 3 × dps regardless of level, which is 0.3 × dps per hit.
        double damage = heroModel.dps * 3;
        StartCoroutine(HitEnemy(10, damage, 1.5f));

        // Spawned at the head point but with the rotation of the beam point.
        var go = Instantiate(Resources.Load<GameObject>("SkillPrefabs/" + "Skill_" + skillModel.scriptName), heroController.fxHeadSpawnPos.transform.position, heroController.fxBeamSpawnPos.transform.rotation);
        MasterAudio.PlaySound("sfx_beam");
        Invoke("OnEndShootRay", 2);
        Destroy(go, 2);
    }

    IEnumerator HitEnemy(int hit, double allDamage, float second)
    {
        int hitCount = 0;
        while (hitCount < hit)
        {
            double damage = allDamage / hit;
            MonoSingleton<Main>.instance.DoDamage(damage, heroModel);
            MasterAudio.PlaySound("sfx_beamHit");
            hitCount++;
            // Ten hits 0.15 s apart, the first one immediately.
            yield return new WaitForSeconds(second / hit);
        }
    }

    void OnEndShootRay()
    {
        heroController.stateEventHandle.UnRegisterOnStateBegin(shootRayHash, OnBeginShootRay);
        heroController.isUseSkill = false;
        StartCoolDown();
    }
}
