/*
 * Shows the battle HUD by reading Main.instance: the gold and wave labels refresh when Main raises
 * UpdateGold or UpdateWave, while the enemy hp label is rewritten every frame. A coroutine counts
 * the boss's time down and calls Main.LeaveBoss at zero; StartCountDownBossFight,
 * StopCountDownBossFight and AddCountDownBossFightTime let callers control it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The battle HUD: gold, stage and wave, the enemy's hp, the boss countdown and the button that
/// calls a boss back. Coins fly to coinTarget.
/// </summary>
public class GameWidget : MonoBehaviour
{
    public UILabel goldLabel;
    public UILabel stageLabel;
    public UILabel waveLabel;
    public UILabel enemyHpLabel;
    public GameObject bossTimeGo;
    public UILabel bossTimeLabel;
    public GameObject fightBossButtonGo;
    public GameObject coinTarget;

    private float countDownBossFightTime;
    private Coroutine countDownCoroutine;

    void Start()
    {
        Main.instance.UpdateGold += UpdateGold;
        Main.instance.UpdateWave += UpdateWave;
        // Both are called once after subscribing so the labels show values before the first event.
        UpdateGold();
        UpdateWave();
    }

    void Update()
    {
        TapEnemyController enemy = Main.instance.currentEnemy;
        // Empty while no enemy is on the field, e.g. between waves.
        enemyHpLabel.text = enemy != null ? Main.instance.HumanReadableValueCount(enemy.enemyModel.currentHp) + " / " + Main.instance.HumanReadableValueCount(enemy.enemyModel.maxHp) : "";
    }

    private void UpdateGold()
    {
        goldLabel.text = Main.instance.HumanReadableValueCount(Main.instance.userData.gold);
    }

    private void UpdateWave()
    {
        stageLabel.text = "Stage " + (Main.instance.stageIndex + 1);
        if (Main.instance.isBossFight)
        {
            waveLabel.text = "Boss " + Main.instance.bossWaveCount + "/" + Main.instance.maxBossWaveCount;
        }
        else
        {
            waveLabel.text = "Wave " + Main.instance.waveCount + "/" + Main.instance.maxWaveCount;
        }
        // The fight-boss button shows only while a boss has left.
        fightBossButtonGo.SetActive(Main.instance.isLeaveBoss);
    }

    public void StartCountDownBossFight(float time)
    {
        // A running countdown is stopped first so only one coroutine ticks the shared time.
        StopCountDownBossFight();
        countDownBossFightTime = time;
        countDownCoroutine = StartCoroutine(CountDownBossFight());
    }

    public void StopCountDownBossFight()
    {
        if (countDownCoroutine != null)
        {
            StopCoroutine(countDownCoroutine);
        }
        bossTimeGo.SetActive(false);
    }

    public void AddCountDownBossFightTime(float time)
    {
        countDownBossFightTime += time;
    }

    /// <summary>
    /// At zero the boss leaves.
    /// </summary>
    IEnumerator CountDownBossFight()
    {
        bossTimeGo.SetActive(true);
        // Ticks 0.1 every 0.1 seconds, so 30 takes about 300 ticks; LeaveBoss is reached only if
        // the countdown isn't stopped before zero.
        while (countDownBossFightTime > 0)
        {
            bossTimeLabel.text = countDownBossFightTime.ToString("0.0");
            countDownBossFightTime -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        bossTimeGo.SetActive(false);
        Main.instance.LeaveBoss();
    }

    public void FightBoss()
    {
        Main.instance.FightBoss();
    }
}
