/*
 * Drives the menus through the World base class. Each test starts from the first scene and gives
 * it half a second to reach the main menu. It then sends UI messages to objects by name and checks
 * the loaded scene, saved prefs, engine settings and logged output. A Restart in the middle of a
 * test reopens the program on the same prefs file, which is how the saved settings, quality choice
 * and launch stats are shown to persist. Logged captures console output, so opened links and
 * analytics events are checked as text.
 */
using System;
using IxreVex.Shared.SoundManager;
using UnityEngine;
using Xunit;

// J3 main menu, J4 level choice, J5 settings, J20 launch stats, J21 quality chosen for the device.
public class MenuTests : World {
	/// <summary>
	/// Shared start for the tests: half a second of engine time is enough for the first scene to
	/// hand over to the main menu, and the assertion stops the test early if it does not.
	/// </summary>
	void ToMainMenu() {
		Engine.StartScene(Scenes.First);
		Engine.Run(0.5f);
		Assert.Equal(SceneManager.mainMenu, Application.loadedLevelName);
	}

	[Fact]
	public void TheMainMenuFadesInPlaysItsMusicAndItsButtonsOpenTheirScreensAndLink() {
		ToMainMenu();
		// Another half second lets the fade finish, so the panel is no longer shown and the menu
		// music is already playing.
		Engine.Run(0.5f);
		Assert.False(Scenes.Shown(GameObject.Find("FadePanel").transform));
		AudioSource music = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal("menuLoop", music.clip.name);

		// The opened link is seen through the line that OpenURL writes to the log, so it is
		// checked as text.
		Assert.Contains("Application.OpenURL: " + GlobalURLs.OTHER_GAMES_LINK_GP, Logged(() => Send("MainMenuController", "moreGamesPressed")));
		Send("MainMenuController", "mainMenuSettingsPressed");
		Assert.Equal(SceneManager.settings, Application.loadedLevelName);
		// Leaving settings returns to the main menu, and the choose-level press that follows
		// depends on that.
		Send("SettingsController", "exit");
		Send("MainMenuController", "mainMenuChooseLevelPressed");
		Assert.Equal(SceneManager.chooseLevel, Application.loadedLevelName);
	}

	[Fact]
	public void TheLevelChoiceShowsLocksAndCompletionStartsUnlockedLevelsAndRefusesLockedOnes() {
		ToMainMenu();
		// Marking level 1 completed before the level choice opens removes its lock and shows its
		// completed mark, while level 2 stays locked.
		PrefsKeys.setLevelKeyBool(new LevelParams(PrefsKeys.LevelType.FirstChapter, 1), PrefsKeys.LevelKey.Completed, true);
		Send("MainMenuController", "mainMenuChooseLevelPressed");
		Assert.False(GameObject.Find("Level1Lock") != null);
		Assert.True(GameObject.Find("Level1Completed") != null);
		Assert.True(GameObject.Find("Level2Lock") != null);
		Assert.False(GameObject.Find("Level2Completed") != null);

		// Pressing a locked entry keeps the level choice loaded and only shows the popup.
		Send("ChooseLevelController", "levelPressed", GameObject.Find("Level2Entry"));
		Assert.Equal(SceneManager.chooseLevel, Application.loadedLevelName);
		Assert.True(Scenes.Shown(GameObject.Find("LevelLockedPopup").transform));

		Send("ChooseLevelController", "levelPressed", GameObject.Find("Level1Entry"));
		// Level number 1 loads the first level scene and becomes active index 0, so numbers count
		// from 1 and indexes from 0.
		Assert.Equal(Scenes.LevelScenes[0], Application.loadedLevelName);
		Assert.Equal(0, Levels.Instance.activeLevelIndex);

		// The choice scene is loaded directly and one frame is run so its controller exists before
		// the back button message is sent.
		Application.LoadLevel(SceneManager.chooseLevel);
		Engine.Frame();
		Send("ChooseLevelController", "chooseLevelBackButtonPressed");
		Assert.Equal(SceneManager.mainMenu, Application.loadedLevelName);
	}

	[Fact]
	public void ChangedSettingsAreSavedAppliedAndShownAgainAtTheNextStart() {
		ToMainMenu();
		Send("MainMenuController", "mainMenuSettingsPressed");
		// On a fresh prefs file the label reads Fast. Two switches make it read Good after the
		// restart, with quality level 3 and 60 frames per second.
		Assert.Equal("Fast", GameObject.Find("QualityControl").GetComponent<UILabel>().text);
		// The click on the sound toggle mutes effects, while the music slider is changed by
		// setting its value directly, without a message.
		Send("SoundControl", "OnClick");
		GameObject.Find("MusicControl").GetComponent<UISlider>().value = 0.25f;
		Send("QualityControl", "switchTextFieldValue");
		Send("QualityControl", "switchTextFieldValue");
		Send("SettingsController", "exit");

		Assert.True(SoundManager.IsSFXMuted());
		Assert.Equal(0.25f, GameObject.Find("MusicPlayer").GetComponent<AudioSource>().volume);
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.Equal(60, Application.targetFrameRate);

		// Restart keeps the prefs file, so every value changed above must come back from what was
		// saved, not from the defaults.
		Restart();
		ToMainMenu();
		Send("MainMenuController", "mainMenuSettingsPressed");
		Assert.Equal("Good", GameObject.Find("QualityControl").GetComponent<UILabel>().text);
		Assert.False(GameObject.Find("SoundControl").GetComponent<UIToggle>().value);
		Assert.Equal(0.25f, GameObject.Find("MusicControl").GetComponent<UISlider>().value);
	}

	[Fact]
	public void ActiveTimeLeavesOutAPauseScenesAreCountedAndAPlayTimeMilestoneIsReportedOnce() {
		ToMainMenu();
		// Each scene load raises the stored counter, so opening settings must add exactly one.
		int scenes = PrefsKeysMain.getScenesLoaded();
		Send("MainMenuController", "mainMenuSettingsPressed");
		Assert.Equal(scenes + 1, PrefsKeysMain.getScenesLoaded());
		// Two running seconds, plus the time already spent in the menu, are followed by five
		// paused seconds. A total between 2.4 and 3.5 shows the pause was left out.
		Engine.Run(2f);
		Host.Execute("pause");
		Engine.Run(5f);
		Host.Execute("resume");
		Engine.SendToAll("OnApplicationQuit");
		float active = PrefsKeysMain.getTotalTimeAppActive(0f);
		Assert.InRange(active, 2.4f, 3.5f);
		// A second quit may add at most 0.01, so time already saved is not counted twice.
		Engine.SendToAll("OnApplicationQuit");
		Assert.InRange(PrefsKeysMain.getTotalTimeAppActive(0f), active, active + 0.01f);

		// 301 seconds of play puts the total past the first milestone, and loading the level twice
		// must log that milestone only once.
		PrefsKeysMain.setTotalRealTimePlayed(301f);
		string log = Logged(() => {
			for (int i = 0; i < 2; i++) {
				Levels.Instance.loadLevel(new LevelParams(PrefsKeys.LevelType.FirstChapter, 1), true);
				Engine.Run(1.5f);
			}
		});
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "Analytics: time milestone 0"));
	}

	[Fact]
	public void TheFirstStartChoosesTheQualityForTheDeviceAndLaterStartsApplyIt() {
		// Only the width is kept. The height is set back to 720 by hand, which matches the
		// engine's usual height.
		int width = Screen.width;
		try {
			// An 800 by 480 screen gets quality 0 and 30 frames per second on the first start, and
			// that choice is saved.
			Screen.width = 800;
			Screen.height = 480;
			ToMainMenu();
			Assert.Equal(0, PrefsKeysMain.getQuality(-1));
			Assert.Equal(0, QualitySettings.GetQualityLevel());
			Assert.Equal(30, Application.targetFrameRate);
		} finally {
			Screen.width = width;
			Screen.height = 720;
		}
		// Setting a higher level before the restart shows that the saved choice of 0 is applied
		// again at the next start.
		QualitySettings.SetQualityLevel(3);
		Restart();
		ToMainMenu();
		Assert.Equal(0, PrefsKeysMain.getQuality(-1));
		Assert.Equal(0, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void ALevelAppliesTheQualityToFogSkyCameraDistancesCullingAndShadows() {
		// With the default screen the level runs at quality 1, which turns on fog, the skybox, the
		// blob shadow projector and all three shot effects.
		PlayLevel(1);
		Assert.Equal(1, QualityController.Instance.QualityLevel);
		Assert.True(RenderSettings.fog);
		Assert.Equal(20f, RenderSettings.fogStartDistance);
		Assert.Equal("Sky", RenderSettings.skybox.name);
		Camera camera = Camera.main;
		Assert.Equal(40f, camera.farClipPlane);
		Assert.Equal(20f, camera.layerCullDistances[LevelScene.EnemyLayer]);
		Assert.Equal(CameraClearFlags.Skybox, camera.clearFlags);
		Assert.True(GameObject.Find("BlobShadow").GetComponent<Projector>().enabled);
		Assert.Equal(new[] { true, true, true }, ShotEffects());

		Send("GuiBindings", "mainMenuPressed");
		Send("GuiBindings", "confirmationPopupYesPressed");
		Send("MainMenuController", "mainMenuSettingsPressed");
		GameObject quality = GameObject.Find("QualityControl");
		while (quality.GetComponent<UILabel>().text != "Fastest") Send("QualityControl", "switchTextFieldValue");
		Send("SettingsController", "exit");
		// The level is loaded again so the new quality is applied at its start: no skybox, a 30
		// unit far plane, solid colour clearing, no shadow, 30 frames per second and no shot
		// effects.
		Levels.Instance.loadLevel(new LevelParams(PrefsKeys.LevelType.FirstChapter, 1), true);
		Engine.Run(1.5f);
		Assert.Null(RenderSettings.skybox);
		Assert.Equal(30f, Camera.main.farClipPlane);
		Assert.Equal(CameraClearFlags.SolidColor, Camera.main.clearFlags);
		Assert.False(GameObject.Find("BlobShadow").GetComponent<Projector>().enabled);
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal(new[] { false, false, false }, ShotEffects());
	}

	/// <summary>What a shot at the west wall shows: the gun's muzzle flash, the hit's particle and its decal.</summary>
	static bool[] ShotEffects() {
		// Time runs at the real rate first, so the shot's effects appear and play out during the
		// 0.8 seconds run below.
		RealTime();
		GameObject.Find("Player").transform.rotation = Quaternion.LookRotation(Vector3.left);
		Send("LevelGUIController", "shootPressed");
		Send("LevelGUIController", "shootReleased");
		// The flash is read straight after the shot, before the run that gives the particle and
		// the decal time to appear.
		bool flash = GameObject.Find("MuzzleFlash(Clone)") != null;
		Engine.Run(0.8f);
		return new[] { flash, GameObject.Find("ConcreteParticle(Clone)") != null, Find<FastDecalsAtlasRenderer>("DecalAtlas").decals.Count > 0 };
	}
}
