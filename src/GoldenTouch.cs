/*
 * After activation, each tap on the current enemy spawns one gold coin worth its goldDrop times
 * skillModel.value / 100, for 15 seconds. Activating again restarts that window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoldenTouch : Skill
{
    private bool isActive;

    private Coroutine countDownCoroutine;

    private float countDownTime;

    protected override void OnActiveProcess (EnemyModel enemy)
    {
        countDownTime = 15;
        // Without this stop, two loops would both decrement countDownTime and the window would run
        // out twice as fast.
        if (countDownCoroutine != null)
        {
            StopCoroutine (countDownCoroutine);
        }
        countDownCoroutine = StartCoroutine (StartCountDown ());
        isActive = true;
        OnDoActive ();
    }

    /// <summary>
    /// Subtracts 0.5 every 0.5 seconds, so 15 takes 30 steps, about 15 seconds, before isActive
    /// clears.
    /// </summary>
    private IEnumerator StartCountDown ()
    {
        while (countDownTime > 0)
        {
            countDownTime -= 0.5f;
            yield return new WaitForSeconds (0.5f);
        }
        isActive = false;
    }

    protected override void OnTapProcess (EnemyModel enemy)
    {
        if (isActive && MonoSingleton<Main>.instance.currentEnemy != null)
        {
            // For example, goldDrop 40 and value 100 give one coin worth 40.
            MonoSingleton<Main>.instance.SpawnGoldCoinWithCoinCount (MonoSingleton<Main>.instance.currentEnemy.enemyModel.goldDrop * (skillModel.value / 100), 1);
        }
    }

    public override float GetActiveTime ()
    {
        return 15;
    }
}
