/*
 * On each tap at an enemy that still has HP, a roll of 5 or less adds the skill's value to the
 * enemy's dot.
 */
using UnityEngine;

public class UltraSlash : Skill
{
    protected override void OnTapProcess(EnemyModel enemy)
    {
        if (enemy != null && enemy.currentHp > 0)
        {
            var roll = AbUtilRand.RandRange(0f, 100f);
            if (roll <= 5)
            {
                enemy.dot += skillModel.value;
            }
        }
    }
}
