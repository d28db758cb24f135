/*
 * Scales the object's Y from 0 to 1 on entry and back to 0 on exit over 0.75 seconds. When each
 * tween ends, it messages the widget's completion method.
 */
using UnityEngine;
using DG.Tweening;

public class ScaleYWidgetTransition : AbstractWidgetTransition
{
	public override void OnInit()
	{
		transform.localScale = new Vector3(1,0,1);
	}
	
	public override void OnEnter()
	{
		transform.DOScaleY(1,0.75f).OnComplete(OnEnterComplete);
	}
	
	public override void OnExit()
	{
		transform.DOScaleY(0,0.75f).OnComplete(OnExitComplete);
	}
	
	private void OnEnterComplete()
	{
		// SendMessage reaches AbstractWidget's private methods only when both components sit on
		// the same GameObject.
		SendMessage("OnEnterTransitionComplete");
	}
	
	private void OnExitComplete()
	{
		SendMessage("OnExitTransitionComplete");
	}
}
