/// <summary>
/// WidgetManager's close methods pass EXIT to an open widget's ChangeState.
/// </summary>
public enum WidgetStateBehavior
{
	ENTER,
	UPDATE,
	EXIT
}
