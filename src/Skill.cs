/*
 * Base MonoBehaviour for hero skills. Init stores the models, finds the hero's controller and then
 * runs the init and add-passive hooks. Public and protected entry points forward to virtual
 * …Process hooks that subclasses override. Repeating skills call StartCoolDown, whose coroutine
 * waits out a scaled cool-down and then calls OnCoolDownProcess with the current enemy. Activated
 * skills go through OnActive, which waits for an enemy if none is present; subclasses then call
 * OnDoActive when the effect actually fires, and that raises the DoActive event.
 */
using UnityEngine;
using System.Collections;
using System;

public class Skill : MonoBehaviour
{
    public delegate void ActiveEvent ();

    public event ActiveEvent DoActive;

    [HideInInspector]
    public SkillModel skillModel;

    [HideInInspector]
    public HeroModel heroModel;

    [HideInInspector]
    public TapCharacterController heroController;

    Coroutine coolDownCoroutine;

    /// <summary>
    /// True from OnActive until the subclass calls OnDoActive.
    /// </summary>
    public bool isWaitToActive;

    /// <summary>
    /// DateTime.ToBinary of the last OnDoActive call; stays -1 until the first one.
    /// </summary>
    public long lastTimeDoActive = -1;

    public void Init (SkillModel skillModel, HeroModel heroModel)
    {
        this.skillModel = skillModel;       
        this.heroModel = heroModel;
        // The player hero has its own entry; other tags are looked up in listHeroEntry.
        if (heroModel.heroTag == HeroTag.PLAYER)
        {
            heroController = MonoSingleton<Main>.instance.playerHeroEntry.heroController;
        }
        else
        {
            // List.Find returns null when no entry carries this tag, so such an entry must exist
            // or the next line throws.
            HeroEntry heroEntry = MonoSingleton<Main>.instance.listHeroEntry.Find (x => x.heroModel.heroTag == heroModel.heroTag);
            heroController = heroEntry.heroController;
        }
        // The hooks run only after skillModel, heroModel and heroController are set, since
        // subclasses read all three.
        OnInitProcess ();
        OnAddPassiveProcess ();
    }

    protected virtual void OnInitProcess ()
    {
    }

    protected virtual void OnAddPassiveProcess ()
    {
    }

    protected virtual void OnRemoveRemainPassiveProcess ()
    {
    }

    protected virtual void OnRemovePassiveProcess ()
    {
    }

    public void OnEnemyAppear ()
    {
        OnEnemyAppearProcess ();
    }

    protected virtual void OnEnemyAppearProcess ()
    {
    }

    public void OnEnemyDie ()
    {
        OnEnemyDieProcess ();
    }

    protected virtual void OnEnemyDieProcess ()
    {
    }

    public void UpdateSkillModel (SkillModel skillModel)
    {
        // The model is replaced before the remove hook, so passive subclasses subtract
        // GetValueByLevel(level - 1) and then add the new value. At level 3 with
        // GetValueByLevel(2) = 5 and value 8, the stat rises by 3.
        this.skillModel = skillModel;
        OnRemovePassiveProcess ();
        OnAddPassiveProcess ();
    }

    protected void OnTap ()
    {
        if (MonoSingleton<Main>.instance.currentEnemy != null)
        {
            OnTapProcess (MonoSingleton<Main>.instance.currentEnemy.enemyModel);
        }
    }

    protected virtual void OnTapProcess (EnemyModel enemy)
    {

    }

    protected void OnCoolDown ()
    {
        // No null check is needed here, because WaitUntilCoolDown calls this only after seeing a
        // current enemy.
        OnCoolDownProcess (MonoSingleton<Main>.instance.currentEnemy.enemyModel);
    }

    protected virtual void OnCoolDownProcess (EnemyModel enemy)
    {

    }

    /// <summary>
    /// Stopping the running wait keeps one cool-down per skill; a second coroutine would call
    /// OnCoolDownProcess twice.
    /// </summary>
    public void StartCoolDown ()
    {
        if (coolDownCoroutine != null)
        {
            StopCoroutine (coolDownCoroutine);
        }
        coolDownCoroutine = StartCoroutine (WaitUntilCoolDown ());
    }

    IEnumerator WaitUntilCoolDown ()
    {
        // Scales the model's cool-down by (100 - xReduceCoolDown) / 100. With xReduceCoolDown 0,
        // the full coolDownTime is used.
        float realCoolDownTime = (float)(skillModel.coolDownTime * ((100 - heroModel.xReduceCoolDown) / 100));
        float timeCount = 0;
        // The wait continues past the time while there is no enemy or the shared controller is
        // busy, so the hook never runs with an empty stage or during another skill.
        while (timeCount < realCoolDownTime || MonoSingleton<Main>.instance.currentEnemy == null || heroController.isUseSkill)
        {
            // Counted in 0.1 s steps, so the loop ends at the first step at or past
            // realCoolDownTime.
            timeCount += 0.1f;
            yield return new WaitForSeconds (0.1f);
        }
        OnCoolDown ();
    }

    protected void OnActive ()
    {
        isWaitToActive=true;
        // Stamped when activation is requested, before any wait for an enemy.
        skillModel.lastActiveTime = DateTime.Now.ToBinary ();
        if (MonoSingleton<Main>.instance.currentEnemy != null)
        {
            OnActiveProcess (MonoSingleton<Main>.instance.currentEnemy.enemyModel);
        }
        else
        {
            StartCoroutine (WaitUntilHasEnemy ());
        }
    }

    protected virtual void OnActiveProcess (EnemyModel enemy)
    {

    }

    /// <summary>
    /// Checks once per frame, so the hook runs on the first frame that has a current enemy.
    /// </summary>
    IEnumerator WaitUntilHasEnemy ()
    {
        while (MonoSingleton<Main>.instance.currentEnemy == null)
        {
            yield return null;
        }
        OnActiveProcess (MonoSingleton<Main>.instance.currentEnemy.enemyModel);
    }

    public virtual float GetActiveTime ()
    {
        return 1;
    }

    public void OnDoActive ()
    {
        isWaitToActive=false;
        lastTimeDoActive = DateTime.Now.ToBinary();
        if (DoActive != null)
        {
            DoActive ();
        }
    }
}
