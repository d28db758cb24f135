/*
 * Has every hero fire a joint beam. Activation resets idleCount and triggers IdleToShootRay on
 * each hero in listHeroEntry. Meanwhile a coroutine waits for the player hero to be free, claims
 * it and passes OnBeginJump to JumpTo so the player joins. Each state begin raises idleCount, and
 * once the player and every hero have entered, all fire; half a second later ShootRay sums their
 * damage into ten hits. Two seconds on, OnEndShootRay may set a ten-second burn from PhantomFire
 * and frees all heroes.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using Core;
using DG.Tweening;

public class FatherShot : Skill
{
    /// <summary>
    /// The burning enemy, compared in StartBurn to detect a change of target.
    /// </summary>
    EnemyModel enemyModel;
    GameObject fireGo;
    /// <summary>
    /// Counts IdleToShootRay state begins across the player and all heroes.
    /// </summary>
    int idleCount;
    float burnTime=10;
    Coroutine burnCoroutine;
    static int idleToShootRayHash = Animator.StringToHash("Base Layer.IdleToShootRay");

    protected override void OnActiveProcess(EnemyModel enemy)
    {
        idleCount = 0;
        StartCoroutine(WaitForPlayerHeroIsReady());
        // Each hero is registered before its trigger so its state begin is counted.
        foreach (var heroEntry in MonoSingleton<Main>.instance.listHeroEntry)
        {
            heroEntry.heroController.stateEventHandle.RegisterOnStateBegin(idleToShootRayHash, OnBeginIdleToShootRay);
            heroEntry.heroController.isUseSkill = true;
            heroEntry.heroController.animator.SetTrigger("isIdleToShootRay");
        }
    }

    IEnumerator WaitForPlayerHeroIsReady()
    {
        // Waits each frame while the player hero is busy with another skill, then marks it busy
        // for this one.
        while (MonoSingleton<Main>.instance.playerHeroEntry.heroController.isUseSkill)
        {
            yield return null;
        }

        MonoSingleton<Main>.instance.playerHeroEntry.heroController.isUseSkill = true;
        var playerController= (TapPlayerController)MonoSingleton<Main>.instance.playerHeroEntry.heroController;
        playerController.JumpTo(gameObject, "OnBeginJump");
    }

    void OnBeginJump()
    {
        MonoSingleton<Main>.instance.playerHeroEntry.heroController.stateEventHandle.RegisterOnStateBegin(idleToShootRayHash, OnBeginIdleToShootRay);
        MonoSingleton<Main>.instance.playerHeroEntry.heroController.animator.SetTrigger("isIdleToShootRay");
    }

    void OnBeginIdleToShootRay()
    {
        idleCount++;
        // With three heroes the beams fire on the fourth state begin, counting the player.
        if (idleCount == (MonoSingleton<Main>.instance.listHeroEntry.Count + 1))
        {
            // Reset so a later activation counts from zero.
            idleCount = 0;
            MonoSingleton<Main>.instance.playerHeroEntry.heroController.animator.SetTrigger("isShootRay");
            //所有英雄发射射线
            foreach (var heroEntry in MonoSingleton<Main>.instance.listHeroEntry)
            {
                heroEntry.heroController.animator.SetTrigger("isShootRay");
            }

            OnBeginShootRay();
        }
    }

    void OnBeginShootRay()
    {
        Invoke("ShootRay", 0.5f);
    }

    public override float GetActiveTime()
    {
        return 2;
    }

    void ShootRay()
    {
        // criDmg cancels, leaving 7 × value per unit of the damage stat.
        float criDmg = 2;
        double damage = 0;

        var go = Instantiate(Resources.Load<GameObject>("SkillPrefabs/" + "Skill_" + skillModel.scriptName), MonoSingleton<Main>.instance.playerHeroEntry.heroController.fxBeamSpawnPos.transform.position, MonoSingleton<Main>.instance.playerHeroEntry.heroController.fxBeamSpawnPos.transform.rotation);
        MasterAudio.PlaySound("sfx_beam");
        Destroy(go, 2);
        // The player part uses dpt and the heroes use dps; e.g. value 2, player dpt 100 and two
        // heroes with dps 50 give 1400 + 700 + 700 = 2800, which is 280 per hit.
        damage += MonoSingleton<Main>.instance.playerHeroEntry.heroModel.dpt * (7 * criDmg * (skillModel.value / criDmg));
        
        foreach (var heroEntry in MonoSingleton<Main>.instance.listHeroEntry)
        {
            var collectBeamGo = Instantiate(Resources.Load<GameObject>("SkillPrefabs/" + "Skill_" + skillModel.scriptName), heroEntry.heroController.fxBeamSpawnPos.transform.position, heroEntry.heroController.fxBeamSpawnPos.transform.rotation);
            MasterAudio.PlaySound("sfx_beam");
            Destroy(collectBeamGo, 2);
            damage += heroEntry.heroModel.dps * (7 * criDmg * (skillModel.value / criDmg));
        }
        StartCoroutine(HitEnemy(10, damage, 1.5f));

        Invoke("OnEndShootRay", 2);
        // OnDoActive runs when the beams fire, not at activation.
        OnDoActive();
    }

    IEnumerator HitEnemy(int hit, double allDamage, float second)
    {
        int hitCount = 0;
        while (hitCount < hit)
        {
            double damage = allDamage / hit;
            // Every hit is credited to this skill's own heroModel, whichever heroes contributed.
            MonoSingleton<Main>.instance.DoDamage(damage, heroModel);
            MasterAudio.PlaySound("sfx_beamHit");
            hitCount++;
            yield return new WaitForSeconds(second / hit);
        }
    }

    void OnEndShootRay()
    {
        // The burn applies only when a PhantomFire skill, matched by scriptName, is in the skill
        // list.
        var skill = MonoSingleton<Main>.instance.listSkill.Find(x => x.skillModel.scriptName.Equals("PhantomFire"));
        if (skill != null)
        {
            if (MonoSingleton<Main>.instance.currentEnemy != null)
            {
                enemyModel = MonoSingleton<Main>.instance.currentEnemy.enemyModel;
                if (fireGo != null)
                {
                    Destroy(fireGo);
                }
                fireGo = Instantiate(Resources.Load<GameObject>("SkillPrefabs/" + "Skill_Fire_Enemy"), MonoSingleton<Main>.instance.currentEnemy.transform.position + new Vector3(0, 0.75f, 0), MonoSingleton<Main>.instance.currentEnemy.transform.rotation);
                // Sets dot to the PhantomFire value, replacing any earlier dot.
                MonoSingleton<Main>.instance.currentEnemy.enemyModel.dot = skill.skillModel.value;
                burnTime = 10;
                // A new burn stops an earlier one, so one loop counts down the shared burnTime.
                if (burnCoroutine != null)
                {
                    StopCoroutine(burnCoroutine);
                }
                burnCoroutine = StartCoroutine(StartBurn());
            }
        }

        // Unregisters and frees the player and every hero, whether or not a burn started.
        MonoSingleton<Main>.instance.playerHeroEntry.heroController.stateEventHandle.UnRegisterOnStateBegin(idleToShootRayHash, OnBeginIdleToShootRay);
        MonoSingleton<Main>.instance.playerHeroEntry.heroController.isUseSkill = false;
        foreach (var heroEntry in MonoSingleton<Main>.instance.listHeroEntry)
        {
            heroEntry.heroController.stateEventHandle.UnRegisterOnStateBegin(idleToShootRayHash, OnBeginIdleToShootRay);
            heroEntry.heroController.isUseSkill = false;
        }
    }

    IEnumerator StartBurn()
    {
        // Runs ten one-second passes; the fire effect goes early if the enemy leaves or changes.
        while (burnTime > 0)
        {
            burnTime--;
            if (MonoSingleton<Main>.instance.currentEnemy != null)
            {
                if (MonoSingleton<Main>.instance.currentEnemy.enemyModel != enemyModel)
                {
                    Destroy(fireGo);
                }
            }
            else
            {
                Destroy(fireGo);
            }
            yield return new WaitForSeconds(1);
        }

        if (fireGo != null)
        {
            Destroy(fireGo);
        }
        if (MonoSingleton<Main>.instance.currentEnemy != null && MonoSingleton<Main>.instance.currentEnemy.enemyModel == enemyModel)
        {
            // Clears dot on the burned enemy, if it is still the current one.
            MonoSingleton<Main>.instance.currentEnemy.enemyModel.dot = 0;
        }
    }
}
