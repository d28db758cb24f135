/// <summary>
/// Plain enumerations for gameplay phase, hero, quest trigger, skill formula and type, treasure and
/// rendering options; members count up from zero, except the PLAYER alias.
/// </summary>
public enum GameplayState
{
	ZERO,
	INIT,
	STANDBY,
	BATTLE,
	CHANGE_STAGE
}

public enum HeroTag
{
	ULTRAMAN,
	ULTRASEVEN,
	ULTRAMAN_TARO,
	ULTRAMAN_ACE,
	ULTRAMAN_JACK,
	ULTRAMAN_ZOFFY,
	ULTRAMAN_FATHER,
	/// <summary>
	/// PLAYER shares ULTRAMAN's value 0, so the two compare equal.
	/// </summary>
	PLAYER = ULTRAMAN
}

public enum QuestOperateType
{
	MANUAL,
	TAP,
	BOSS_DEFEAT
}

public enum SkillFormulaType
{
	EXPO,
	SUM
}

public enum SkillType
{
	PASSIVE,
	ACTIVE,
	COOLDOWN
}

public enum TreasureType
{
	GOLD,
	DIAMOND
}

public enum ReflectionRenderResolution
{
	Low,
	Medium,
	High
}

public enum RenderColorDepth
{
	RGB565,
	ARGB32
}

public enum ScreenPosition
{
	UpperLeft,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight
}
