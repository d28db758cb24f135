/*
 * Each time an enemy appears, rolls a chance set by skillModel.value against the enemy's level. On
 * success it marks that enemy with a spark effect and raises its criChance by 10. A coroutine
 * keeps the spark until the current enemy changes or is gone, then destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TaroLightning : Skill
{
    EnemyModel enemyModel;

    GameObject sparkGo;

    protected override void OnEnemyAppearProcess ()
    {
        if (MonoSingleton<Main>.instance.currentEnemy != null)
        {
            float percent = 0;
            if (skillModel.value >= MonoSingleton<Main>.instance.currentEnemy.enemyModel.level)
            {
                percent = 100;
            }
            else
            {
                // For example, value 3 against level 5 gives 60 - 2 × 10 = 40; a gap of 1 gives
                // 50, a gap of 6 gives 0, and larger gaps go negative.
                percent = 60 - (MonoSingleton<Main>.instance.currentEnemy.enemyModel.level - (float)skillModel.value) * 10;
            }

            float randPercent = AbUtilRand.RandRange (0, 100);
            if (randPercent <= percent)
            {
                enemyModel = MonoSingleton<Main>.instance.currentEnemy.enemyModel;
                // Destroys any earlier spark so only one exists at a time.
                if (sparkGo != null)
                {
                    GameObject.Destroy (sparkGo);
                }
                sparkGo = Instantiate (Resources.Load<GameObject> ("SkillPrefabs/Skill_Spark_Enemy"), MonoSingleton<Main>.instance.currentEnemy.transform.position + Vector3.up * 0.75f, MonoSingleton<Main>.instance.currentEnemy.transform.rotation);
                MonoSingleton<Main>.instance.currentEnemy.enemyModel.criChance += 10;
                StartCoroutine (StartSpark ());
            }
        }
    }

    IEnumerator StartSpark ()
    {
        // Compares model references each frame, so a new enemy ends the loop even if the old one
        // was never cleared.
        while (MonoSingleton<Main>.instance.currentEnemy != null && enemyModel == MonoSingleton<Main>.instance.currentEnemy.enemyModel)
        {
            yield return null;
        }

        if (sparkGo != null)
        {
            GameObject.Destroy (sparkGo);
        }
    }
}
