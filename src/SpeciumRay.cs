/*
 * Activated beam skill. On activation it marks the hero busy and passes this object and the name
 * StartShootRay to the player controller's JumpTo. StartShootRay triggers the shoot animation, and
 * 0.5 seconds later ShootRay deals ten ticks over 1.5 seconds, shows the beam for 2 seconds and
 * calls OnDoActive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpeciumRay : Skill
{
    protected override void OnActiveProcess (EnemyModel enemy)
    {
        heroController.isUseSkill = true;
        // Requires the hero's controller to be a TapPlayerController; any other type throws
        // InvalidCastException.
        TapPlayerController playerController = (TapPlayerController)heroController;
        playerController.JumpTo (gameObject, "StartShootRay");
    }

    void StartShootRay ()
    {
        heroController.animator.SetTrigger ("isShootRay");
        Invoke ("ShootRay", 0.5f);
    }

    void ShootRay ()
    {
        float shootCount = 2;
        // Uses dpt, not dps, and reduces to dpt × 7 × value: dpt 50 and value 2 give 700, ten hits
        // of 70.
        double allDamage = heroModel.dpt * (7 * shootCount * (skillModel.value / shootCount));
        StartCoroutine (HitEnemy (10, allDamage, 1.5f));

        GameObject fxBeamGo = Instantiate (Resources.Load<GameObject> ("SkillPrefabs/Skill_" + skillModel.scriptName), heroController.fxBeamSpawnPos.transform.position, heroController.fxBeamSpawnPos.transform.rotation);
        MasterAudio.PlaySound ("sfx_beam");
        // Signalled at the moment the beam fires rather than at activation, so DoActive listeners
        // see the real start.
        OnDoActive ();
        Destroy (fxBeamGo, 2);
    }

    public override float GetActiveTime ()
    {
        return 2;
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
}
