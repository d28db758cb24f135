/*
 * Runs a frost beam, then freezes the current enemy for 5 s. OnActiveProcess registers
 * OnBeginShootRay for the UltraFrost animator state and triggers it. That state's start schedules
 * ShootRay 0.2 s later, and ShootRay schedules OnEndShootRay 2 s after that. Invoke uses method
 * names as strings, so renaming those methods breaks the chain.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;


public class UltraFrost : Skill
{
    private static int shootRayHash = Animator.StringToHash("Base Layer.UltraFrost");
    /// <summary>
    /// Holds the running freeze timer so that a new freeze can stop it instead of running two
    /// timers at once.
    /// </summary>
    private Coroutine freezeCoroutine = null;
    /// <summary>
    /// The enemy that was frozen, compared each tick to detect that the current enemy has changed.
    /// </summary>
    private EnemyModel enemyModel;

    private GameObject iceGo;
    /// <summary>
    /// Counts down in 0.1 s steps. It is reset to 5 on every hit, so a repeat cast restarts the
    /// full 50-step freeze.
    /// </summary>
    private float freezeTime = 5;

    protected override void OnActiveProcess(EnemyModel enemy)
    {
        heroController.stateEventHandle.RegisterOnStateBegin(shootRayHash, OnBeginShootRay);
        heroController.isUseSkill = true;
        heroController.animator.SetTrigger("isUltraFrost");
    }

    void OnBeginShootRay()
    {
        Invoke("ShootRay", 0.2f);
    }

    void ShootRay()
    {
        var fxGo = Instantiate(Resources.Load<GameObject>("SkillPrefabs/Skill_" + skillModel.scriptName)
            , heroController.fxBeamSpawnPos.transform.position, heroController.fxBeamSpawnPos.transform.rotation);

        MasterAudio.PlaySound("sfx_beam", 1);

        OnDoActive();
        Invoke("OnEndShootRay", 2f);
        Destroy(fxGo, 2f);
    }

    void OnEndShootRay()
    {
        if (Main.instance.currentEnemy != null)
        {
            enemyModel = Main.instance.currentEnemy.enemyModel;

            // Only one ice effect exists at a time: a new cast replaces the old one.
            if (iceGo != null)
            {
                Destroy(iceGo);
            }
            iceGo =
                Instantiate(
                    Resources.Load<GameObject>("SkillPrefabs/Skill_" + skillModel.scriptName + "_Enemy"),
                    Main.instance.currentEnemy.transform.position, Main.instance.currentEnemy.transform.rotation);

            freezeTime = 5;

            Main.instance.currentEnemy.isFreeze = true;

            var chance = 0f;
            // At skill value 3 and enemy level 5 the chance is 60 − 2 × 10 = 40. At six or more
            // levels above, the chance drops to 0 or below.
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
                // A successful roll sets xCriDmg to 1.5. The freeze timer puts it back to 0 when
                // it ends.
                Main.instance.currentEnemy.enemyModel.xCriDmg = 1.5f;
            }

            if (freezeCoroutine != null)
            {
                StopCoroutine(freezeCoroutine);
            }

            freezeCoroutine = StartCoroutine(StartFreeze());

            Main.instance.currentEnemy.animator.SetTrigger("isFreeze");
        }

        // These steps run even with no enemy, so the hero always returns to idle and releases the
        // state callback.
        heroController.animator.SetTrigger("isIdle");
        heroController.stateEventHandle.UnRegisterOnStateBegin(shootRayHash, OnBeginShootRay);
        heroController.isUseSkill = false;
    }

    IEnumerator StartFreeze()
    {
        while (freezeTime > 0)
        {
            // If the enemy has changed, the ice is removed at once, but the countdown keeps going.
            if (Main.instance.currentEnemy != null && enemyModel != Main.instance.currentEnemy.enemyModel)
            {
                Destroy(iceGo);
            }

            freezeTime -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }

        if (iceGo != null)
        {
            Destroy(iceGo);
        }

        // Clears the freeze on whichever enemy is current when the timer ends, and sets xCriDmg
        // back to the 0 an enemy starts with.
        if (Main.instance.currentEnemy != null)
        {
            Main.instance.currentEnemy.isFreeze = false;
            Main.instance.currentEnemy.enemyModel.xCriDmg = 0;
            Main.instance.currentEnemy.animator.SetTrigger("isIdle");
        }
    }

    public override float GetActiveTime()
    {
        return 2;
    }
}
