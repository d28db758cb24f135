/*
 * Repeating beam skill driven by its own cool-down, which starts at init. When the cool-down ends,
 * the hero's ShootRay animator state is hooked and triggered. The hook schedules the shot 0.5
 * seconds in. The shot deals ten damage ticks and shows the beam, and 2 seconds later it unhooks,
 * frees the hero and starts the next cool-down. heroController.isUseSkill stays true in between,
 * which holds back cool-downs of other skills on the same controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class M87BRay : Skill
{
    static int shootRayHash = Animator.StringToHash ("Base Layer.ShootRay");

    protected override void OnInitProcess ()
    {
        StartCoolDown ();
    }

    protected override void OnCoolDownProcess (EnemyModel enemy)
    {
        // Paired with the UnRegister in OnEndShootRay, so each cycle adds exactly one hook.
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
        // Reduces to dps × 7 × value: value 2 with dps 100 gives 1400, dealt as ten hits of 140.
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
