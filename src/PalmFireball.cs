/*
 * On each tap on a living enemy, a roll from AbUtilRand.RandRange(0, 100) of at most 1 adds
 * skillModel.value to the enemy's dot.
 */
using UnityEngine;

public class PalmFireball : Skill
{
    protected override void OnTapProcess (EnemyModel enemy)
    {
        if (enemy != null && enemy.currentHp > 0)
        {
            float randPercent = AbUtilRand.RandRange (0, 100);
            if (randPercent <= 1)
            {
                enemy.dot += skillModel.value;
            }
        }
    }
}
