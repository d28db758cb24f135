/*
 * Drives a UI widget's lifecycle from its Animator. Init registers callbacks for the starts of the
 * Enter, Update and Exit states in Base Layer, and the integer parameter behaviorState, set
 * through ChangeState, moves the animator between them. Entering runs the subclass hook, then
 * either hands off to an attached transition component or completes at once; completion sets the
 * animator to UPDATE, and while in that state OnUpdate runs every frame. Exiting works the same
 * way, and its completion applies any stored manager state and destroys the game object. A
 * transition reports completion by messaging OnEnterTransitionComplete or
 * OnExitTransitionComplete, as ScaleYWidgetTransition does.
 */
using UnityEngine;

public abstract class AbstractWidget : MonoBehaviour
{
	[HideInInspector]
	public string widgetId;

	/// <summary>
	/// Shared by all widgets. Each Init increments it, so every widget created in a run gets a
	/// different widgetId.
	/// </summary>
	private static int idCounter = 0;

	public SampleMecanimEventHandler stateEventHandle;

	protected Animator animator;
	protected int currentStateHash;
	protected AbstractWidgetTransition widgetTransition;

	protected WidgetManager widgetManager;

	protected WidgetManagerStateBehavior prevManagerState = WidgetManagerStateBehavior.NONE;
	protected WidgetManagerStateBehavior nextManagerState = WidgetManagerStateBehavior.NONE;
	
	/// <summary>
	/// These are full-path hashes. They are compared with the animator's current state hash and
	/// used as callback keys, so the controller's states must be named Enter, Update and Exit in
	/// Base Layer.
	/// </summary>
	private static int enterStateHash = Animator.StringToHash("Base Layer.Enter");
	private static int updateStateHash = Animator.StringToHash("Base Layer.Update");
	private static int exitStateHash = Animator.StringToHash("Base Layer.Exit");

	public void Init(WidgetManager widgetManager)
	{
		// The counter is incremented before conversion, so the first widget gets the base-26 form
		// of 1, not 0.
		idCounter++;
		widgetId = OBNONO.Utility.BaseConverter.ToBase26(idCounter);

		stateEventHandle.Init();
		
		this.widgetManager = widgetManager;
		
		prevManagerState = this.widgetManager.lastState;
		
		// Update reads this animator every frame, so Init must run before the first Update. The
		// animator may sit on a child object.
		animator = gameObject.GetComponentInChildren<Animator>();
		widgetTransition = gameObject.GetComponent<AbstractWidgetTransition>();
		
		stateEventHandle.RegisterOnStateBegin(enterStateHash, OnEnter);
		stateEventHandle.RegisterOnStateBegin(updateStateHash, OnEnterUpdate);
		stateEventHandle.RegisterOnStateBegin(exitStateHash, OnExit);
		
		if(widgetTransition != null)
		{
			widgetTransition.OnInit();
		}
		
		OnInitProcess();
	}

	// Virtual method
	public virtual void OnInitProcess() {}
	
	private void OnEnter()
	{
		OnEnterProcess();
		if(widgetTransition != null)
		{
			widgetTransition.OnEnter();
		}
		else
		{
			OnEnterTransitionComplete();
		}
			
	}

	// Virtual method
	public virtual void OnEnterProcess() {}
	
	/// <summary>
	/// This method is private but is reached by SendMessage from the transition component, so
	/// renaming it breaks that callback.
	/// </summary>
	private void OnEnterTransitionComplete()
	{
		ChangeState(WidgetStateBehavior.UPDATE);
		
		OnEnterComplete();
	}

	// Virtual method
	public virtual void OnEnterComplete() {}
	
	private void OnEnterUpdate()
	{
		OnEnterUpdateProcess();
	}

	// Virtual method
	public virtual void OnEnterUpdateProcess() {}

	private void Update()
	{
		currentStateHash = animator.GetCurrentAnimatorStateInfo(0).nameHash;
		
		/* update loop */
		if(currentStateHash == updateStateHash)
		{
			OnUpdate();
		}
	}

	// Virtual method
	public virtual void OnUpdate() {}
	
	/// <summary>
	/// The state is set to EXIT before the hooks run, so subclasses see the widget already leaving.
	/// </summary>
	private void OnExit()
	{
		ChangeState(WidgetStateBehavior.EXIT);
		
		OnExitProcess();
		if(widgetTransition != null)
		{
			widgetTransition.OnExit();
		}
		else
		{
			OnExitTransitionComplete();
		}
		
	}

	// Virtual method
	public virtual void OnExitProcess() {}

	private void OnExitTransitionComplete()
	{
		OnExitComplete();
		
		// The state is stored only by the three-argument ChangeState. The two-argument overload
		// clears it to NONE, so no state is applied here.
		if(nextManagerState != WidgetManagerStateBehavior.NONE)
		{
			widgetManager.ChangeState(nextManagerState, null);
		}
		
		// Destruction comes last, so OnExitComplete and the manager state change both run while
		// the widget still exists.
		Destroy(gameObject);
	}

	// Virtual method
	public virtual void OnExitComplete() {}

	public void ChangeState(WidgetStateBehavior state)
	{
		animator.SetInteger("behaviorState", (int)state);
	}
	
	/// <summary>
	/// Applies the manager state at once and clears any stored one, so the exit applies nothing. The
	/// three-argument overload stores it and applies it only after the exit finishes.
	/// </summary>
	public void ChangeState(WidgetManagerStateBehavior nextManagerState, object model = null)
	{
		this.nextManagerState = WidgetManagerStateBehavior.NONE;
		
		if(nextManagerState != WidgetManagerStateBehavior.NONE)
		{
			widgetManager.ChangeState(nextManagerState, model);
		}
	}
	
	/// <summary>
	/// For example, ChangeState(EXIT, X) stores X and moves the animator to Exit. OnExit then runs,
	/// the transition finishes, and widgetManager.ChangeState(X, null) is called just before
	/// destruction.
	/// </summary>
	public void ChangeState(WidgetStateBehavior state, WidgetManagerStateBehavior nextManagerState)
	{
		this.nextManagerState = nextManagerState;
		
		animator.SetInteger("behaviorState", (int)state);
	}
}
