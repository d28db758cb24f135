/*
 * Repeating beam skill tied to the EmeriumBeam animator state. Each cool-down end hooks that state
 * and fires its trigger, and the hook schedules the shot 0.5 seconds in. The shot splits its
 * damage into ten ticks over 1.5 seconds and shows a 2-second effect. After 2 seconds it unhooks,
 * clears heroController.isUseSkill and restarts the cool-down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PunchLaser : Skill
{
    static int shootRayHash = Animator.StringToHash ("Base Layer.EmeriumBeam");

    protected override void OnInitProcess ()
    {
        StartCoolDown ();
    }

    protected override void OnCoolDownProcess (EnemyModel enemy)
    {
        heroController.stateEventHandle.RegisterOnStateBegin (shootRayHash, OnBeginShootRay);
        heroController.isUseSkill = true;
        heroController.animator.SetTrigger ("isEmeriumBeam");
    }

    void OnBeginShootRay ()
    {
        Invoke ("ShootRay", 0.5f);
    }

    void ShootRay ()
    {
        // For example, value 100 and dps 200 give (2.5 + 1) × 200 = 700, ten hits of 70.
        double allDamage = (heroModel.dps * (2.5 + skillModel.value / 100));
        StartCoroutine (HitEnemy (10, allDamage, 1.5f));

        // Placed at the head spawn point but turned with the beam spawn point's rotation.
        GameObject fxBeamGo = Instantiate (Resources.Load<GameObject> ("SkillPrefabs/Skill_" + skillModel.scriptName), heroController.fxHeadSpawnPos.transform.position, heroController.fxBeamSpawnPos.transform.rotation);
        MasterAudio.PlaySound ("sfx_beam");
        Invoke ("OnEndShootRay", 2);
        Destroy (fxBeamGo, 2);
    }

    IEnumerator HitEnemy (int hit, double allDamage, float second)
    {
        int hitCount = 0;
        while (hitCount < hit)
        {
            double damage = allDamage / hit;
            MonoSingleton<Main>.instance.DoDamage (damage, heroModel);
            MasterAudio.PlaySound ("sfx_beamHit");
            hitCount++;
            yield return new WaitForSeconds (second / hit);
        }
    }

    void OnEndShootRay ()
    {
        heroController.stateEventHandle.UnRegisterOnStateBegin (shootRayHash, OnBeginShootRay);
        heroController.isUseSkill = false;
        StartCoolDown ();
    }
}
