/// <summary>
/// The scene names the game loads by.
/// </summary>
public static class SceneManager {
	public static string backendConnector = "backendConnector";
	public static string mainMenu = "MainMenu";
	public static string chooseLevel = "chooseLevel";
	public static string settings = "settings";
	public static string loading = "loading";
}
