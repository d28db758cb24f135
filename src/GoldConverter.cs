/*
 * Grants a one-off gold treasure when activated, and keeps the skill's description showing that
 * same amount. Activation computes the gold, passes a TreasureModel to
 * Main.instance.CreateTreasure, then runs a 5 s timer that ends early if isDoActive is cleared
 * elsewhere. Subscribing to Main.instance.UpdateWave in OnInitProcess makes each wave update call
 * UpdateSkillDetail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GoldConverter : SpecialSkill
{
    protected override void OnInitProcess()
    {
        Main.instance.UpdateWave += OnUpdateWave;
    }

    void OnUpdateWave()
    {
        UpdateSkillDetail();
    }

    protected override void OnActiveProcess()
    {
        // The boss share is 10 times and the normal share 3 times the same power, so the total is
        // 13 × enemyGoldBase × enemyGoldIncreasement^(totalBossWaveCount + 10); for example, base
        // 1, increase 2 and 0 boss waves give 13 × 1024 = 13312.
        var goldGettingOnBoss = Main.instance.enemyGoldBase *
                                System.Math.Pow(Main.instance.enemyGoldIncreasement,
                                    Main.instance.totalBossWaveCount + 10) * 10d;
        var goldGettingNormal = Main.instance.enemyGoldBase *
                                System.Math.Pow(Main.instance.enemyGoldIncreasement,
                                    Main.instance.totalBossWaveCount + 10) * 3d;
        var goldValue = goldGettingOnBoss + goldGettingNormal;

        var treasureModel = new TreasureModel("Gold Converter", TreasureType.GOLD, goldValue);
        Main.instance.CreateTreasure(treasureModel, true);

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

    public override string GetDetail()
    {
        // Repeats the OnActiveProcess formula so the text shows exactly the gold that activation
        // grants, so both copies must change together.
        var goldGettingOnBoss = Main.instance.enemyGoldBase *
                                System.Math.Pow(Main.instance.enemyGoldIncreasement,
                                    Main.instance.totalBossWaveCount + 10) * 10d;
        var goldGettingNormal = Main.instance.enemyGoldBase *
                                System.Math.Pow(Main.instance.enemyGoldIncreasement,
                                    Main.instance.totalBossWaveCount + 10) * 3d;
        var goldValue = goldGettingOnBoss + goldGettingNormal;

        // detail is a format string, and its {0} receives the amount in HumanReadableValueCount
        // form.
        return string.Format(specialSkillModel.detail,
            Main.instance.HumanReadableValueCount(goldValue));
    }
}
