using UnityEngine;
using DG.Tweening;

/// <summary>
/// The player hero: attacks on each tap, and jumps to the enemy for the skills that call JumpTo.
/// Jumping back ends the skill's use.
/// </summary>
public class TapPlayerController : TapCharacterController
{
	private GameObject receiver;
	private string method;

	private static int jumpToHash = Animator.StringToHash("Base Layer.JumpTo");
	private static int jumpBackHash = Animator.StringToHash("Base Layer.JumpBack");

	public override void StartActive()
	{
		animator.speed = animationSpeed;
		stateEventHandle.Init();
		stateEventHandle.RegisterOnStateBegin(jumpToHash, OnBeginJumpTo);
		stateEventHandle.RegisterOnStateBegin(jumpBackHash, OnBeginJumpBack);
	}

	public override void Attack()
	{
		animator.SetTrigger("isAttack");
		GameObject fxAtk = Instantiate(fxAttack, fxAttackSpawnPos.transform.position, fxAttackSpawnPos.transform.rotation);
		Destroy(fxAtk, 0.5f);
	}

	/// <summary>
	/// Jumps to nearEnemyPos, then sends method to receiver.
	/// </summary>
	public void JumpTo(GameObject receiver, string method)
	{
		this.receiver = receiver;
		this.method = method;
		animator.SetTrigger("isJump");
	}

	private void OnBeginJumpTo()
	{
		Jump(nearEnemyPos, OnEndJumpTo);
	}

	private void OnEndJumpTo()
	{
		receiver.SendMessage(method);
	}

	private void OnBeginJumpBack()
	{
		Jump(farEnemyPos, OnEndJumpBack);
	}

	private void OnEndJumpBack()
	{
		isUseSkill = false;
		animator.SetTrigger("isIdle");
	}

	private void Jump(GameObject toPosGo, DG.Tweening.Core.TweenCallback callbackFunc)
	{
		Vector3 toPos = toPosGo.transform.position;
		// Hop up to 0.1 then down to the target height, alongside the 0.2s X/Z move.
		Sequence moveY = DOTween.Sequence();
		moveY.Append(realGo.transform.DOMoveY(0.1f, 0.1f));
		moveY.Append(realGo.transform.DOMoveY(toPos.y, 0.1f));
		Sequence jump = DOTween.Sequence();
		jump.Join(realGo.transform.DOMoveX(toPos.x, 0.2f));
		jump.Join(realGo.transform.DOMoveZ(toPos.z, 0.2f));
		jump.Join(moveY);
		jump.AppendCallback(callbackFunc);
	}
}
