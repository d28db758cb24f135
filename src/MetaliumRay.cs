/*
 * Beam skill that fires on every cool-down end from init onward. The hero's ShootRay state is
 * hooked and triggered, and the shot comes 0.5 seconds after that state begins. Ten damage ticks
 * and a 2-second beam effect follow, then it unhooks, clears heroController.isUseSkill and
 * restarts the cool-down. While the flag is set, other skills sharing the controller keep waiting
 * in their cool-down loops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MetaliumRay : Skill
{
    static int shootRayHash = Animator.StringToHash ("Base Layer.ShootRay");

    protected override void OnInitProcess ()
    {
        StartCoolDown ();
    }

    protected override void OnCoolDownProcess (EnemyModel enemy)
    {
        heroController.stateEventHandle.RegisterOnStateBegin (shootRayHash, OnBeginShootRay);
        heroController.isUseSkill = true;
        heroController.animator.SetTrigger ("isShootRay");
    }

    void OnBeginShootRay ()
    {
        Invoke ("ShootRay", 0.5f);
    }

    void ShootRay ()
    {
        float shootCount = 2;
        // Equal to dps × 7 × value: value 3 and dps 100 give 2100, or 210 per hit.
        double allDamage = heroModel.dps * (7 * shootCount * (skillModel.value / shootCount));
        StartCoroutine (HitEnemy (10, allDamage, 1.5f));

        GameObject fxBeamGo = Instantiate (Resources.Load<GameObject> ("SkillPrefabs/Skill_" + skillModel.scriptName), heroController.fxBeamSpawnPos.transform.position, heroController.fxBeamSpawnPos.transform.rotation);
        MasterAudio.PlaySound ("sfx_beam");
        Invoke ("OnEndShootRay", 2);
        Destroy (fxBeamGo, 2);
    }

    /// <summary>
    /// Splits allDamage evenly over hit ticks spaced second / hit apart: 10 hits over 1.5 s land
    /// every 0.15 s, the last at 1.35 s.
    /// </summary>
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
