/*
 * When an enemy appears, rolls the level-based chance. On success it marks that enemy with a spark
 * effect and adds 10 to the enemy's criChance. A per-frame coroutine watches
 * Main.instance.currentEnemy and destroys the spark once the current enemy changes or is gone.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;


public class ZRay : Skill
{
    private EnemyModel enemyModel;
    private GameObject sparkGo;

    protected override void OnEnemyAppearProcess()
    {
        if (Main.instance.currentEnemy != null)
        {
            var chance = 0f;
            // Same level-based chance as UltraFrost and CatchRing: 100 when the skill value is at
            // least the enemy level, otherwise 60 minus 10 points per level above it.
            if (skillModel.value >= Main.instance.currentEnemy.enemyModel.level)
            {
                chance = 100f;
            }
            else
            {
                chance = 60f - (Main.instance.currentEnemy.enemyModel.level - (float)skillModel.value) * 10f;
            }

            var roll = AbUtilRand.RandRange(0f, 100f);
            if (roll <= chance)
            {
                // Recorded so that StartSpark can tell when this enemy is no longer the current
                // one.
                enemyModel = Main.instance.currentEnemy.enemyModel;

                // Only one spark is kept: a new success replaces the previous one.
                if (sparkGo != null)
                {
                    Destroy(sparkGo);
                }

                sparkGo = Instantiate(Resources.Load<GameObject>("SkillPrefabs/Skill_Spark_Enemy"),
                    Main.instance.currentEnemy.transform.position + new Vector3(0, 0.75f, 0),
                    Main.instance.currentEnemy.transform.rotation);
                // The 10-point criChance increase is made on this enemy's model, so it stays with
                // that model.
                Main.instance.currentEnemy.enemyModel.criChance += 10f;

                StartCoroutine(StartSpark());
            }
        }
    }

    IEnumerator StartSpark()
    {
        // Checked once per frame. The loop ends as soon as the current enemy is null or is a
        // different model.
        while (Main.instance.currentEnemy != null && enemyModel == Main.instance.currentEnemy.enemyModel)
        {
            yield return null;
        }

        if (sparkGo != null)
        {
            Destroy(sparkGo);
        }
    }
}
