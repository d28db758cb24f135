using UnityEngine;

/// <summary>
/// Adds a percent of the dying enemy's gold drop as extra gold.
/// </summary>
public class TelepathyRay : Skill
{
    protected override void OnEnemyDieProcess ()
    {
        // Relies on currentEnemy still pointing to the dying enemy.
        double goldCount = MonoSingleton<Main>.instance.currentEnemy.enemyModel.goldDrop * (skillModel.value / 100);
        MonoSingleton<Main>.instance.AddGold (goldCount);
    }
}
