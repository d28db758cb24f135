/*
 * Base for components that animate a widget on init, enter and exit.
 */
using UnityEngine;

public abstract class AbstractWidgetTransition : MonoBehaviour
{
	public abstract void OnInit();
	public abstract void OnEnter();
	public abstract void OnExit();
}
