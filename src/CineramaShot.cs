/*
 * Fires a beam on a cooldown loop. When the cooldown ends it plays the ShootRay animation and
 * fires half a second after that state begins, spreading the damage over ten hits. Two seconds
 * later it frees the hero and restarts the cooldown.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using Core;
using DG.Tweening;

public class CineramaShot : Skill
{
    static int shootRayHash = Animator.StringToHash("Base Layer.ShootRay");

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

    void OnBeginShootRay()
    {
        Invoke("ShootRay", 0.5f);
    }

    void ShootRay()
    {
        float criDmg = 2;
        // criDmg cancels out, so this is 7 × value × dps; value 3 gives 21 × dps, which is 2.1 ×
        // dps per hit.
        double damage = heroModel.dps * (7 * criDmg * (skillModel.value / criDmg));
        StartCoroutine(HitEnemy(10, damage, 1.5f));

        var go = Instantiate(Resources.Load<GameObject>("SkillPrefabs/" + "Skill_" + skillModel.scriptName), heroController.fxBeamSpawnPos.transform.position, heroController.fxBeamSpawnPos.transform.rotation);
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
            // The first hit lands at once and each later one comes second/hit after the last, so
            // ten hits over 1.5 s end at 1.35 s.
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
