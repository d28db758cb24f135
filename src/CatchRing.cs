/*
 * Stuns the current enemy for five seconds. Activation marks the hero busy, registers a handler
 * for the end of the CatchRing state and passes StartCatchRing by name to JumpTo. StartCatchRing
 * plays the animation, and when that state ends RingCatch stuns the enemy, shows a ring and may
 * set its xDamage to 2. StartStun counts the stun down and then undoes it.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using Core;
using DG.Tweening;

public class CatchRing : Skill
{
    Coroutine stunCoroutine;
    EnemyModel enemyModel;
    GameObject ringGo;
    float stunTime = 5f;
    static int catchRingHash = Animator.StringToHash("Base Layer.CatchRing");

    protected override void OnActiveProcess(EnemyModel enemy)
    {
        heroController.isUseSkill = true;
        heroController.stateEventHandle.RegisterOnStateEnd(catchRingHash, OnEndCatchRing);
        var heroPlayerController = (TapPlayerController)heroController;
        heroPlayerController.JumpTo(gameObject,"StartCatchRing");
    }

    void StartCatchRing()
    {
        OnDoActive();
        heroController.animator.SetTrigger("isCatchRing");
    }

    void OnEndCatchRing()
    {
        RingCatch();
    }

    void RingCatch()
    {
        if (MonoSingleton<Main>.instance.currentEnemy != null)
        {
            stunTime = 5;
            MonoSingleton<Main>.instance.currentEnemy.isStun = true;
            // Stopped so a repeated catch does not leave two loops decrementing the shared
            // stunTime, which was just reset to 5.
            if (stunCoroutine != null)
            {
                StopCoroutine(stunCoroutine);
            }
            stunCoroutine = StartCoroutine(StartStun());
            MonoSingleton<Main>.instance.currentEnemy.animator.SetTrigger("isRingCatch");
            // Remembered so StartStun can drop the ring once a different enemy is current.
            enemyModel = MonoSingleton<Main>.instance.currentEnemy.enemyModel;

            if (ringGo != null)
            {
                Destroy(ringGo);
            }
            ringGo = Instantiate(Resources.Load<GameObject>("SkillPrefabs/" + "Skill_CatchRing_Enemy"), MonoSingleton<Main>.instance.currentEnemy.transform.position + new Vector3(0, 0.25f, 0), MonoSingleton<Main>.instance.currentEnemy.transform.rotation);

            float per = 0f;
            if (skillModel.value >= MonoSingleton<Main>.instance.currentEnemy.enemyModel.level)
            {
                per = 100;
            }
            else
            {
                // E.g. value 2 against an enemy of level 4 gives a 40% chance.
                per = 60 - (MonoSingleton<Main>.instance.currentEnemy.enemyModel.level - (float)skillModel.value) * 10;
            }
            float val = AbUtilRand.RandRange(0f, 100f);
            if (val <= per)
            {
                // Doubles the damage, once however often it procs; StartStun later resets it to 1.
                MonoSingleton<Main>.instance.currentEnemy.enemyModel.xDamage = 2;
            }
        }
    }

    public override float GetActiveTime()
    {
        return 2;
    }

    IEnumerator StartStun()
    {
        // Runs five one-second passes; the ring is removed early if the enemy leaves or changes,
        // while the countdown goes on.
        while (stunTime>0)
        {
            stunTime--;
            if (MonoSingleton<Main>.instance.currentEnemy != null)
            {
                if(MonoSingleton<Main>.instance.currentEnemy.enemyModel != enemyModel)
                {
                    Destroy(ringGo);
                }
            }
            else
            {
                Destroy(ringGo);
            }
            yield return new WaitForSeconds(1);
        }
        // The end-of-state handler stays registered until the stun finishes.
        heroController.stateEventHandle.UnRegisterOnStateEnd(catchRingHash, OnEndCatchRing);
        if (ringGo != null)
        {
            Destroy(ringGo);
        }
        // Clears the stun and xDamage on whichever enemy is current now, which need not be the one
        // stored in enemyModel.
        if (MonoSingleton<Main>.instance.currentEnemy != null)
        {
            MonoSingleton<Main>.instance.currentEnemy.isStun=false;
            MonoSingleton<Main>.instance.currentEnemy.enemyModel.xDamage = 1;
            MonoSingleton<Main>.instance.currentEnemy.animator.SetTrigger("isIdle");
        }
    }
}
