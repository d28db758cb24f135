/*
 * On activation, sets every listed skill's lastActiveTime to midnight of the previous day, stored
 * in DateTime.ToBinary form. It then runs a 5 s timer that ends early if isDoActive is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UltraTimer : SpecialSkill
{
    protected override void OnActiveProcess()
    {
        var yesterday = System.DateTime.Today.AddDays(-1);
        foreach (var skill in Main.instance.listSkill)
        {
            skill.skillModel.lastActiveTime = yesterday.ToBinary();
        }
        StartCoroutine(WaitForActiveTime());
    }

    IEnumerator WaitForActiveTime()
    {
        var activeTime = GetActiveTime();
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
