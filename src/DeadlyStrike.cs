using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DeadlyStrike : SpecialSkill
{
    protected override void OnActiveProcess()
    {
        // Deals half the current enemy's max health.
        var damage = Main.instance.currentEnemy.enemyModel.maxHp / 2f;

        Main.instance.DoDamage(damage, null, 0, true);

        StartCoroutine(WaitForActiveTime());
    }

    IEnumerator WaitForActiveTime()
    {
        var activeTime = GetActiveTime();
        // Each step subtracts the 0.02 s it waits, so an active time of 5 ends after about 5 s.
        while (activeTime > 0 && isDoActive)
        {
            activeTime -= 0.02f;
            yield return new WaitForSeconds(0.02f);
        }

        isDoActive = false;
    }

    public override float GetActiveTime()
    {
        return 5;
    }
}
