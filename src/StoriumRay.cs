/*
 * Repeating beam skill that starts its cool-down at init and fires each time it ends. It hooks the
 * hero's ShootRay state, triggers it and shoots 0.5 seconds after the state begins. The shot deals
 * ten damage ticks and a 2-second beam effect, then unhooks, clears heroController.isUseSkill and
 * restarts the cool-down. While the flag is set, other skills on the same controller wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoriumRay : Skill
{
    static int shootRayHash = Animator.StringToHash ("Base Layer.ShootRay");

    protected override void OnInitProcess ()
    {
        StartCoolDown ();
    }

    protected override void OnCoolDownProcess (EnemyModel enemy)
    {
        // Hooked per cycle and unhooked in OnEndShootRay, so repeated cycles do not stack
        // callbacks.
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
        // Simplifies to dps × 7 × value: value 1 and dps 300 give 2100, ten hits of 210.
        double allDamage = heroModel.dps * (7 * shootCount * (skillModel.value / shootCount));
        StartCoroutine (HitEnemy (10, allDamage, 1.5f));

        GameObject fxBeamGo = Instantiate (Resources.Load<GameObject> ("SkillPrefabs/Skill_" + skillModel.scriptName), heroController.fxBeamSpawnPos.transform.position, heroController.fxBeamSpawnPos.transform.rotation);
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
            // Waiting second / hit after each hit spaces 10 hits 0.15 s apart over 1.5 s.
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
