// The scenes, set up in code as the engine's scene files would hold them: the objects and the field values the game
// needs. Art is blank placeholders.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes {
	public const string First = "backendConnector";
	public static readonly string[] LevelScenes = { "level1", "level2", "level3" };

	public static void RegisterAll() {
		Engine.RegisterScene(First, BackendConnector);
		Engine.RegisterScene(SceneManager.mainMenu, MainMenu);
		Engine.RegisterScene(SceneManager.loading, () => new GameObject("LevelLoader").AddComponent<LevelLoader>());
	}

	static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

	static LevelParams Params(int number) { return new LevelParams(PrefsKeys.LevelType.FirstChapter, number); }

	/// <summary>Three levels of chapter one, each unlocking the next; the first is open from the start.</summary>
	static List<LevelData> LevelList() {
		List<LevelData> levels = new List<LevelData>();
		for (int i = 0; i < LevelScenes.Length; i++) {
			LevelData data = new LevelData {
				displayName = "Level " + (i + 1), sceneName = LevelScenes[i], unlockedByDefault = i == 0,
				levelParams = Params(i + 1), levelPrefs = new LevelPrefs(), rewards = new List<RewardData>(),
				objective1Star = new LevelRequirements { type = i == 2 ? LevelRequirements.Objective.Boss : LevelRequirements.Objective.Kill, value = i == 2 ? 1 : 2 },
				objective2Star = new LevelRequirements(), objective3Star = new LevelRequirements(),
			};
			if (i + 1 < LevelScenes.Length) data.rewards.Add(new RewardData { type = RewardData.RewardType.Level, levelParams = Params(i + 2) });
			levels.Add(data);
		}
		return levels;
	}

	static void BackendConnector() {
		Add<Levels>("Levels").levels = LevelList();
		MusicPlayer music = Add<MusicPlayer>("MusicPlayer");
		music.loops = new[] { new AudioClip("menuLoop", 60f), new AudioClip("levelLoop", 90f) };
		GameObject startUp = new GameObject("StartUp");
		startUp.SetActive(false);
		PrefsInitializer prefs = startUp.AddComponent<PrefsInitializer>();
		prefs.mainPrefsInitializer = startUp.AddComponent<MainPrefsInitializer>();
		prefs.mainPrefsInitializer.musicOn = prefs.mainPrefsInitializer.soundOn = true;
		prefs.mainPrefsInitializer.musicVolume = prefs.mainPrefsInitializer.soundVolume = 1f;
		startUp.AddComponent<StartUpInitializer>().prefsInitializer = prefs;
		startUp.SetActive(true);
		Add<BrainCloudStats>("BrainCloudStats");
		Add<BrainCloudConnect>("BrainCloudConnect");
	}

	static void MainMenu() {
		GuiController gui = Add<GuiController>("GuiController");
		gui.popupController = gui.gameObject.AddComponent<PopupController>();
		Add<MainMenuController>("MainMenuController");
	}
}
