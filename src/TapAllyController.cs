/*
 * Drives an allied character that, once activated, counts down one step per second during battle
 * and, each time the count reaches zero, jumps to the enemy, attacks and jumps back. The animator
 * state-begin handlers registered in StartActive do the movement and damage. Entering JumpTo
 * tweens realGo to nearEnemyPos and then runs the stored callback, Combo. Each Combo1 state deals
 * damage. Entering JumpBack tweens realGo to farEnemyPos and sets the idle trigger. StartActive
 * must run first, because it registers these handlers and starts the countdown.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class TapAllyController : TapCharacterController
{
	private bool isDead = false;
	private DG.Tweening.Core.TweenCallback callbackTweenFunc;

	private float activeTime = 3f;
	private float currentActiveTime = 3f;

	private static int jumpToHash = Animator.StringToHash("Base Layer.JumpTo");
	private static int jumpBackHash = Animator.StringToHash("Base Layer.JumpBack");
	private static int combo1_1Hash = Animator.StringToHash("Base Layer.Combo1_1");
	private static int combo1_2Hash = Animator.StringToHash("Base Layer.Combo1_2");
	private static int combo1_3Hash = Animator.StringToHash("Base Layer.Combo1_3");
	private static int combo1_4Hash = Animator.StringToHash("Base Layer.Combo1_4");

	public override void StartActive()
	{
		gameObject.SetActive(true);
		// Both counters start at attackWaitTime, so the first jump comes one full interval after
		// activation.
		activeTime = heroModel.attackWaitTime;
		currentActiveTime = heroModel.attackWaitTime;
		animator.speed = animationSpeed;
		stateEventHandle.Init();
		stateEventHandle.RegisterOnStateBegin(jumpToHash, OnBeginJumpTo);
		stateEventHandle.RegisterOnStateBegin(jumpBackHash, OnBeginJumpBack);
		stateEventHandle.RegisterOnStateBegin(combo1_1Hash, OnAttack);
		stateEventHandle.RegisterOnStateBegin(combo1_2Hash, OnAttack);
		stateEventHandle.RegisterOnStateBegin(combo1_3Hash, OnAttack);
		stateEventHandle.RegisterOnStateBegin(combo1_4Hash, OnAttack);
		StartCoroutine(WaitForActive());
	}

	IEnumerator WaitForActive()
	{
		while (!isDead)
		{
			// While a skill is in use or the game is outside BATTLE, ticks are skipped rather than
			// reset, so the countdown resumes where it paused.
			if (!isUseSkill && Main.instance.state==GameplayState.BATTLE)
			{
				// With attackWaitTime 3, the count goes 2, 1, 0, and Active fires on every third
				// one-second tick.
				currentActiveTime--;
				if (currentActiveTime <= 0)
				{
					currentActiveTime = activeTime;
					Active();
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}

	private void Active()
	{
		JumpTo(Combo);
	}

	public override void Attack()
	{
		animator.SetTrigger("isAttack");
		GameObject fxAtk = Instantiate(fxAttack, fxAttackSpawnPos.transform.position, fxAttackSpawnPos.transform.rotation);
		Destroy(fxAtk, 0.5f);
	}

	private void OnAttack()
	{
		// Each Combo1 state deals a quarter of dps × attackWaitTime. For example, dps 100 and wait
		// 3 give 75 per hit, or 300 if all four states play.
		double damage = (heroModel.dps * heroModel.attackWaitTime) / 4;
		Main.instance.DoDamage(damage, heroModel, 0);
		GameObject fxAtk = Instantiate(fxAttack, fxAttackSpawnPos.transform.position, fxAttackSpawnPos.transform.rotation);
		Destroy(fxAtk, 0.5f);
		MasterAudio.PlaySound("sfx_maleeHitLight");
	}

	public void Combo()
	{
		animator.SetTrigger("isAttack");

	}

	private void JumpTo(DG.Tweening.Core.TweenCallback callbackFuncVal)
	{
		// The callback is kept in a field because the tween that runs it is built later, when the
		// animator enters JumpTo. A second call before then overwrites it.
		callbackTweenFunc = callbackFuncVal;
		animator.SetTrigger("isJump");
	}

	private void OnBeginJumpTo()
	{
		Vector3 currentPos = nearEnemyPos.transform.position;
		Sequence moveY = DOTween.Sequence();
		// Y rises to an absolute height of 0.1 and then drops to the target height, 0.1 seconds
		// each, alongside the 0.2-second X and Z moves.
		moveY.Append(realGo.transform.DOMoveY(0.1f, 0.1f));
		moveY.Append(realGo.transform.DOMoveY(nearEnemyPos.transform.position.y, 0.1f));
		Sequence jumpTo = DOTween.Sequence();
		jumpTo.Join(realGo.transform.DOMoveX(currentPos.x, 0.2f));
		jumpTo.Join(realGo.transform.DOMoveZ(currentPos.z, 0.2f));
		jumpTo.Join(moveY);
		jumpTo.AppendCallback(callbackTweenFunc);
	}

	private void OnBeginJumpBack()
	{
		Vector3 currentPos = farEnemyPos.transform.position;
		Sequence moveY = DOTween.Sequence();
		moveY.Append(realGo.transform.DOMoveY(0.1f, 0.1f));
		moveY.Append(realGo.transform.DOMoveY(farEnemyPos.transform.position.y, 0.1f));
		Sequence jumpBack = DOTween.Sequence();
		jumpBack.Join(realGo.transform.DOMoveX(currentPos.x, 0.2f));
		jumpBack.Join(realGo.transform.DOMoveZ(currentPos.z, 0.2f));
		jumpBack.Join(moveY);
		jumpBack.AppendCallback(StartIdle);
	}

	void StartIdle()
	{
		animator.SetTrigger("isIdle");
	}

}
