using UnityEngine;

/// <summary>
/// Values are cast to and from the animator's "state" integer, so each number must match the
/// transition conditions. NONE is -1, so BASE starts at 0.
/// </summary>
public enum WidgetManagerStateBehavior
{
	NONE = -1,

	BASE,
	MAIN_MENU,
	MAIN_WIDGET,
	SKILL_WIDGET,
	ACHIEVEMENT_WIDGET,
	SPECIAL_WIDGET
}

public class WidgetManager : MonoSingleton<WidgetManager> 
{
	// Event Handle.
	public SampleMecanimEventHandler stateEventHandle;

	// State.
	private Animator animator;
	public WidgetManagerStateBehavior currentState;
	public WidgetManagerStateBehavior lastState;
	/// <summary>
	/// Replaced on every ChangeState call, and becomes null when no model is passed.
	/// </summary>
	public object currentModel;  // Current state model.

	// Root.
	public GameObject uiRoot;

	// Base Widget.
	public GameObject baseWidgetPrefab;
	private BaseWidget baseWidget;
	/// <summary>
	/// Must equal the animator state's full path. If that state is renamed, the hash no longer
	/// matches and BaseWidget is never created.
	/// </summary>
	private static int baseWidgetStateHash = Animator.StringToHash("Base Layer.BaseWidget_0");

	// MainMenu Widget
	public GameObject mainMenuWidgetPrefab;
	private MainMenuWidget mainMenuWidget;
	private static int mainMenuWidgetStateHash = Animator.StringToHash("Base Layer.MainMenuWidget_1");

	// Main Widget.
	public GameObject mainWidgetPrefab;
	private MainWidget mainWidget;
	private static int mainWidgetStateHash = Animator.StringToHash("Base Layer.MainWidget_2");
	
	// Skill Widget.
	public GameObject skillWidgetPrefab;
	private SkillWidget skillWidget;
	private static int skillWidgetStateHash = Animator.StringToHash("Base Layer.SkillWidget_3");
	
	// Achievement Widget.
	public GameObject achievementWidgetPrefab;
	private AchievementWidget achievementWidget;
	private static int achievementWidgetStateHash = Animator.StringToHash("Base Layer.AchievementWidget_4");
	
	// Special Widget.
	public GameObject specialWidgetPrefab;
	private SpecialWidget specialWidget;
	private static int specialWidgetStateHash = Animator.StringToHash("Base Layer.SpecialWidget_5");

	/// <summary>
	/// Needs an Animator on this object or a child, and an assigned stateEventHandle, or these
	/// calls throw.
	/// </summary>
	void Start() 
	{	
		// Set FPS.
		Application.targetFrameRate = 60;
		
		// State.
		animator = gameObject.GetComponentInChildren<Animator>();
		
		// Init state behavior.
		currentState = ((WidgetManagerStateBehavior)animator.GetInteger("state"));
		lastState = currentState;

		// Init event handle.
		stateEventHandle.Init();

		// Register on state begin methods.
		stateEventHandle.RegisterOnStateBegin(baseWidgetStateHash, CreateBaseWidget);
		stateEventHandle.RegisterOnStateBegin(mainMenuWidgetStateHash, CreateMainMenuWidget);
		stateEventHandle.RegisterOnStateBegin(mainWidgetStateHash, CreateMainWidget);
		stateEventHandle.RegisterOnStateBegin(skillWidgetStateHash, CreateSkillWidget);
		stateEventHandle.RegisterOnStateBegin(achievementWidgetStateHash, CreateAchievementWidget);
		stateEventHandle.RegisterOnStateBegin(specialWidgetStateHash, CreateSpecialWidget);
	}

	/// <summary>
	/// Only records the state and sets the animator parameter. The screen is created later, when
	/// the animator enters the matching state. Passing the current state makes lastState equal to
	/// it.
	/// </summary>
	public void ChangeState( WidgetManagerStateBehavior state, object model = null )
	{
		// Set state.
		lastState = currentState;
		currentState = state;
		currentModel = model;

		// Change state.
		animator.SetInteger( "state", (int)state );
	}

	/// <summary>
	/// Creates the screen only once. A destroyed widget compares equal to null in Unity, so it is
	/// created again on the next entry into its state.
	/// </summary>
	public void CreateBaseWidget()
	{
		// If base widget is no longer exist, create it.
		if (baseWidget == null) 
		{
			// Create UI.
			GameObject ui = NGUITools.AddChild(uiRoot, baseWidgetPrefab);
			// The prefab must carry a BaseWidget, or GetComponent returns null and Init throws.
			baseWidget = ui.GetComponent< BaseWidget >();
			
			// Init BaseWidget.
			baseWidget.Init(this);
		}
	}
	
	public void CreateMainMenuWidget()
	{
		// If main menu widget is no longer exist, create it.
		if (mainMenuWidget == null) {
			// Create UI.
			GameObject ui = NGUITools.AddChild(uiRoot, mainMenuWidgetPrefab);
			mainMenuWidget = ui.GetComponent<MainMenuWidget>();
			
			// Init MainMenuWidget.
			mainMenuWidget.Init (this);
		}
	}

	public void CreateMainWidget()
	{
		// If main widget is no longer exist, create it.
		if (mainWidget == null) 
		{
			// Create UI.
			GameObject ui = NGUITools.AddChild(uiRoot, mainWidgetPrefab);
			mainWidget = ui.GetComponent< MainWidget >();
			
			// Init MainWidget.
			mainWidget.Init(this);
		}
	}

	public void CreateSkillWidget()
	{
		// If skill widget is no longer exist, create it.
		if (skillWidget == null) 
		{
			// Create UI.
			GameObject ui = NGUITools.AddChild(uiRoot, skillWidgetPrefab);
			skillWidget = ui.GetComponent<SkillWidget>();
			
			// Init SkillWidget.
			skillWidget.Init(this);
		}
	}
	
	public void CreateAchievementWidget()
	{
		// If achievement widget is no longer exist, create it.
		if (achievementWidget == null) {
			// Create UI.
			GameObject ui = NGUITools.AddChild(uiRoot, achievementWidgetPrefab);
			achievementWidget = ui.GetComponent<AchievementWidget>();
			
			// Init AchievementWidget.
			achievementWidget.Init(this);
		}
	}
	
	public void CreateSpecialWidget()
	{
		// If special widget is no longer exist, create it.
		if (specialWidget == null) {
			// Create UI.
			GameObject ui = NGUITools.AddChild(uiRoot, specialWidgetPrefab);
			specialWidget = ui.GetComponent<SpecialWidget>();
			
			// Init SpecialWidget.
			specialWidget.Init(this);
		}
	}
	
	/// <summary>
	/// Only asks the widget to exit. The field stays set until the widget object is destroyed, so
	/// entering the state again before that creates no new widget.
	/// </summary>
	public void CloseMainWidget()
	{
		if (mainWidget != null) {
			mainWidget.ChangeState(WidgetStateBehavior.EXIT);
		}
	}
	
	public void CloseSkillWidget()
	{
		if (skillWidget != null) {
			skillWidget.ChangeState(WidgetStateBehavior.EXIT);
		}
	}
	
	public void CloseAchievementWidget()
	{
		if (achievementWidget != null) {
			achievementWidget.ChangeState(WidgetStateBehavior.EXIT);
		}
	}
	
	public void CloseSpecialWidget()
	{
		if (specialWidget != null) {
			specialWidget.ChangeState(WidgetStateBehavior.EXIT);
		}
	}
}
