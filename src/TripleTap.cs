/*
 * While active, calls Main.instance.Tap every 0.033 s until 120 s of steps are used up, which is
 * roughly 3,600 taps, or until isDoActive is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class TripleTap : SpecialSkill
{
    protected override void OnActiveProcess()
    {
        StartCoroutine(StartTap());
    }

    IEnumerator StartTap()
    {
        var activeTime = GetActiveTime();
        while (activeTime > 0 && isDoActive)
        {
            Main.instance.Tap();
            activeTime -= 0.033f;
            yield return new WaitForSeconds(0.033f);
        }

        isDoActive = false;
    }

    public override float GetActiveTime()
    {
        return 120;
    }
}
