/*
 * Activated skill where the hero jumps to the enemy, strikes it and may leave it burning.
 * Activation hooks two animator states and triggers the jump. When the jump state begins, the
 * skill reports OnDoActive, marks the hero busy and tweens it beside the enemy, and the tween's
 * end triggers the strike. When the strike state begins, damage ticks start once layer 0 reaches
 * normalized time 0.8. OnEnd runs 1.6 seconds later: it deals a final hit, starts a burn if an
 * AfterBurn skill is listed, unhooks both states and frees the hero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;

public class UltraDynamite : Skill
{
    /// <summary>
    /// The enemy set burning; StartBurn compares it with the current enemy to notice a change of
    /// target.
    /// </summary>
    EnemyModel enemyModel;

    GameObject fireGo;

    /// <summary>
    /// Seconds of burn left, one tick per second; each new burn resets it to 10.
    /// </summary>
    float burnTime = 10;

    Coroutine burnCoroutine;

    static int jumpHash = Animator.StringToHash ("Base Layer.JumpToUltraDynamite");
    static int actionHash = Animator.StringToHash ("Base Layer.UltraDynamite");

    protected override void OnActiveProcess (EnemyModel enemy)
    {
        heroController.stateEventHandle.RegisterOnStateBegin (jumpHash, OnJumpBegin);
        heroController.stateEventHandle.RegisterOnStateBegin (actionHash, OnBegin);
        heroController.animator.SetTrigger ("isJumpUltraDynamite");
    }

    void OnJumpBegin()
    {
        // Reported at the jump's start, so DoActive listeners and lastTimeDoActive mark the jump,
        // not the hit.
        OnDoActive();
        heroController.isUseSkill = true;
        JumpTo(OnJumpCallBack);
    }

    void OnJumpCallBack()
    {
        // Fires the strike animation; when its state begins, the hook calls OnBegin.
        heroController.animator.SetTrigger("isUltraDynamite");
    }
    void OnBegin ()
    {
        StartCoroutine (WaitToAction (0.8f));
        Invoke ("OnEnd", 1.6f);
    }

    IEnumerator WaitToAction (float actionTime)
    {
        // normalizedTime is the played fraction of the current layer-0 state, checked every frame
        // until it reaches actionTime.
        while (heroController.animator.GetCurrentAnimatorStateInfo (0).normalizedTime < actionTime)
        {
            yield return null;
        }
        Action ();
    }

    void Action ()
    {
        // For example, value 100 and dps 200 give (30 + 1) × 200 = 6200, ten hits of 620.
        double allDamage = (heroModel.dps * (30 + skillModel.value / 100));
        // The last tick lands 1.35 s after Action, so ticks can still land after OnEnd has run 1.6
        // s after OnBegin.
        StartCoroutine (HitEnemy (10, allDamage, 1.5f));

        GameObject fxBeamGo = Instantiate (Resources.Load<GameObject> ("SkillPrefabs/Skill_" + skillModel.scriptName), heroController.transform.position, heroController.transform.rotation);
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

    void OnEnd ()
    {
        // The final hit is dps × value, separate from the ticks dealt in Action.
        MonoSingleton<Main>.instance.DoDamage (heroModel.dps * skillModel.value, heroModel);
  
        // Find reads scriptName of every listed skill, so each entry needs its skillModel set.
        Skill afterBurnSkill = MonoSingleton<Main>.instance.listSkill.Find (x => x.skillModel.scriptName.Equals ("AfterBurn"));
        if (afterBurnSkill != null && MonoSingleton<Main>.instance.currentEnemy != null)
        {
            enemyModel = MonoSingleton<Main>.instance.currentEnemy.enemyModel;
            if (fireGo != null)
            {
                GameObject.Destroy (fireGo);
            }
            fireGo = Instantiate (Resources.Load<GameObject> ("SkillPrefabs/Skill_Fire_Enemy"), MonoSingleton<Main>.instance.currentEnemy.transform.position + Vector3.up * 0.75f, MonoSingleton<Main>.instance.currentEnemy.transform.rotation);
            // Assigned rather than added, so AfterBurn's value replaces any dot already on the
            // enemy.
            MonoSingleton<Main>.instance.currentEnemy.enemyModel.dot = afterBurnSkill.skillModel.value;
            // A new burn restarts the timer and stops a running StartBurn loop, so one loop counts
            // down burnTime.
            burnTime = 10;
            if (burnCoroutine != null)
            {
                StopCoroutine (burnCoroutine);
            }
            burnCoroutine = StartCoroutine (StartBurn ());
        }
        // Unhooking here balances the registrations from OnActiveProcess, so the next activation
        // registers fresh callbacks.
        heroController.stateEventHandle.UnRegisterOnStateBegin (jumpHash, OnJumpBegin);
        heroController.stateEventHandle.UnRegisterOnStateBegin (actionHash, OnBegin);
        heroController.isUseSkill = false;
    }

    IEnumerator StartBurn ()
    {
        // With burnTime 10 this makes ten passes a second apart. The effect is removed early when
        // the enemy changes or disappears, but the timer keeps running.
        while (burnTime > 0)
        {
            burnTime -= 1;
            if (MonoSingleton<Main>.instance.currentEnemy != null)
            {
                if(enemyModel != MonoSingleton<Main>.instance.currentEnemy.enemyModel)
                {
                    GameObject.Destroy (fireGo);
                }
            }
            else
            {
                GameObject.Destroy (fireGo);
            }
            yield return new WaitForSeconds (1);
        }
        if (fireGo != null)
        {
            GameObject.Destroy (fireGo);
        }
        // Leaves dot alone on an enemy that replaced the burned one.
        if (MonoSingleton<Main>.instance.currentEnemy != null && MonoSingleton<Main>.instance.currentEnemy.enemyModel == enemyModel)
        {
            // dot is cleared on the burned enemy, if it is still the current one.
            MonoSingleton<Main>.instance.currentEnemy.enemyModel.dot = 0;
        }
    }

    /// <summary>
    /// X and Z move to nearEnemyPos over 0.5 s. Alongside them, a nested sequence raises world Y to
    /// 0.8 in 0.25 s and drops it to the target's Y in another 0.25 s. The callback is appended
    /// after both, at 0.5 s.
    /// </summary>
    private void JumpTo(TweenCallback callbackFunc)
    {
        Vector3 toPos = heroController.nearEnemyPos.transform.position;
        // An absolute world height, not an offset above the hero.
        float jumpMidY = 0.8f;
        
        Sequence jumpSequence = DOTween.Sequence();
        jumpSequence.Append(heroController.realGo.transform.DOMoveY(jumpMidY, 0.25f));
        jumpSequence.Append(heroController.realGo.transform.DOMoveY(heroController.nearEnemyPos.transform.position.y, 0.25f));
        
        Sequence jumpToSequence = DOTween.Sequence();
        jumpToSequence.Join(heroController.realGo.transform.DOMoveX(toPos.x, 0.5f));
        jumpToSequence.Join(heroController.realGo.transform.DOMoveZ(toPos.z, 0.5f));
        jumpToSequence.Join(jumpSequence);
        jumpToSequence.AppendCallback(callbackFunc);
    }

    public override float GetActiveTime ()
    {
        return 2;
    }
}
