/*
 * Fires a repeating beam that deals damage in ten ticks. Init starts the cooldown. Each finished
 * cooldown registers OnBeginShootRay, then triggers the ShootRay animation. ShootRay runs 0.5 s
 * after the state begins. OnEndShootRay, 2 s later, releases the hero and restarts the cooldown,
 * so the cycle repeats for as long as the object lives.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;


public class WideShot : Skill
{
    private static int shootRayHash = Animator.StringToHash("Base Layer.ShootRay");

    #region coolDown event

    protected override void OnInitProcess()
    {
        StartCoolDown();
    }

    protected override void OnCoolDownProcess(EnemyModel enemy)
    {
        heroController.stateEventHandle.RegisterOnStateBegin(shootRayHash, OnBeginShootRay);
        heroController.isUseSkill = true;
        heroController.animator.SetTrigger("isShootRay");
    }

    #endregion

    void OnBeginShootRay()
    {
        Invoke("ShootRay", 0.5f);
    }

    void ShootRay()
    {
        const float hitEnemyTime = 2f;
        // The two hitEnemyTime terms cancel, so the total is dps × 7 × value. A value of 3 gives
        // 21 × dps over the whole beam.
        var allDamage = heroModel.dps * (7f * hitEnemyTime * (skillModel.value / hitEnemyTime));

        StartCoroutine(HitEnemy(10, allDamage, 1.5f));

        var fxGo = Instantiate(Resources.Load<GameObject>("SkillPrefabs/Skill_" + skillModel.scriptName)
            , heroController.fxBeamSpawnPos.transform.position, heroController.fxBeamSpawnPos.transform.rotation);

        MasterAudio.PlaySound("sfx_beam", 1);

        Invoke("OnEndShootRay", 2f);
        Destroy(fxGo, 2f);
    }

    IEnumerator HitEnemy(int hit, double allDamage, float second)
    {
        double exCriChance = 0;
        // If the ChargeUpWideShot skill is present, its value is passed to every tick as extra
        // crit chance. Otherwise the extra chance is 0.
        var exSkill = Main.instance.listSkill.Find(x => x.skillModel.scriptName.Equals("ChargeUpWideShot"));
        if (exSkill != null)
        {
            exCriChance = exSkill.skillModel.value;
        }

        var hitCount = 0;
        while (hitCount < hit)
        {
            // With 10 hits over 1.5 s, each tick deals a tenth of the total, 0.15 s apart.
            var damage = allDamage / hit;
            Main.instance.DoDamage(damage, heroModel, exCriChance, true);

            MasterAudio.PlaySound("sfx_beamHit", 1);

            hitCount++;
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
