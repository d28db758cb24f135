/*
 * When an enemy dies, adds gold worth its goldDrop times skillModel.value / 100.
 */
using UnityEngine;

public class GoodTactic : Skill
{
    protected override void OnEnemyDieProcess ()
    {
        double goldCount = MonoSingleton<Main>.instance.currentEnemy.enemyModel.goldDrop * (skillModel.value / 100);
        MonoSingleton<Main>.instance.AddGold (goldCount);
    }
}
