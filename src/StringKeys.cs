/// <summary>
/// Localization keys; the texts are in Resources/Localization.txt.
/// </summary>
public static class StringKeys {
	/// <summary>
	/// Each value is the key looked up in the localization texts, so changing a string changes
	/// which text is found, while renaming a constant does not.
	/// </summary>
	public const string LEVEL = "LEVEL";
	public const string COMPLETED = "COMPLETED";
	public const string KILL_OBJECTIVE = "KILL_OBJECTIVE";
	public const string OBJECTIVE_ENEMIES = "OBJECTIVE_ENEMIES";
	public const string COMPLETE_OBJECTIVE = "COMPLETE_OBJECTIVE";
	/// <summary>
	/// This constant's name differs from its key: the text is looked up as TUTORIAL_WELCOME.
	/// </summary>
	public const string WELCOME_TO_HOT_TRIGGER_TUTORIAL = "TUTORIAL_WELCOME";
	public const string SWIPE_TO_LOOK_AROUND = "SWIPE_TO_LOOK_AROUND";
	public const string PRESS_SHOOT_BUTTON_TO_USE_WEAPON = "PRESS_SHOOT_BUTTON_TO_USE_WEAPON";
	public const string PRESS_SHOOT_BUTTON_TO_USE_HAND_WEAPON = "PRESS_SHOOT_BUTTON_TO_USE_HAND_WEAPON";
	public const string USE_JOYSTICK_TO_MOVE_AROUND = "USE_JOYSTICK_TO_MOVE_AROUND";
	public const string NAVIGATION_ARROW = "NAVIGATION_ARROW";
	public const string GUIDES_YOU_TO_THE_GOAL_OF_CURRENT_OBJECTIVE = "GUIDES_YOU_TO_THE_GOAL_OF_CURRENT_OBJECTIVE";
	public const string GO_FIND_YOURSELF_A_WEAPON = "GO_FIND_YOURSELF_A_WEAPON";
	public const string WELL_DONE = "WELL_DONE";
	public const string GREAT = "GREAT";
	public const string NICE = "NICE";
	public const string PERFECT = "PERFECT";
}
