/*
 * Checks the program's start. Each test points the backend at its own temporary properties file
 * and failure mode through environment variables, sets network reachability and starts the first
 * scene. The tests cover applied backend properties, failed, offline and silent backends that
 * still lead to the main menu, first-run prefs, and a launch count kept across a restart.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// J1: the first scene connects, reads the backend's properties and opens the main menu; J2: first-run prefs.
public class StartUpTests : World {
	/// <summary>
	/// The name is made once per instance, so each test has a properties file of its own.
	/// </summary>
	readonly string propertiesFile = Path.Combine(Path.GetTempPath(), "props-" + Guid.NewGuid() + ".json");

	void Start(string fail = null, string reachability = null) {
		Environment.SetEnvironmentVariable("BRAINCLOUD_PROPERTIES_FILE", propertiesFile);
		Environment.SetEnvironmentVariable("BRAINCLOUD_FAIL", fail);
		// Any reachability argument other than null makes the network unreachable, and its text is
		// never read.
		Application.internetReachability = reachability == null ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		Engine.StartScene(Scenes.First);
	}

	public override void Dispose() {
		// The file is deleted first because base.Dispose throws when scripts threw exceptions, and
		// the file would then be left behind.
		File.Delete(propertiesFile);
		base.Dispose();
	}

	[Fact]
	public void TheBackendsPropertiesAreAppliedSavedAndTheMainMenuOpens() {
		File.WriteAllText(propertiesFile, "{\"more_games_link_android\":\"http://127.0.0.1/more\",\"rater_requiredLevelLoadsFirstTime\":\"5\",\"gameplay_chickenLife\":\"1000\"}");
		Start();
		Assert.Equal(Scenes.First, Application.loadedLevelName);
		Engine.Run(0.5f);
		Assert.Equal(SceneManager.mainMenu, Application.loadedLevelName);
		Assert.Equal("http://127.0.0.1/more", GlobalURLs.getOtherGamesLinkWithPlatform());
		Assert.Equal(5, RaterController.requiredLevelLoadsFirstTime);
		Assert.Equal(600, ChickenLifeSetter.ChickenLife);
		Assert.Equal(5, PrefsKeysBackend.getBackendKeyInt("rater_requiredLevelLoadsFirstTime", 0));
	}

	[Theory]
	[InlineData("1", null)]
	[InlineData(null, "offline")]
	public void AFailedOrOfflineBackendStillOpensTheMainMenu(string fail, string reachability) {
		Start(fail, reachability);
		Engine.Run(0.5f);
		Assert.Equal(SceneManager.mainMenu, Application.loadedLevelName);
	}

	[Fact]
	public void ABackendThatNeverAnswersTimesOutToTheMainMenu() {
		// A silent backend keeps the first scene for six seconds, and the switch to the main menu
		// comes within the next 1.5 seconds.
		Start("silent");
		Engine.Run(6f);
		Assert.Equal(Scenes.First, Application.loadedLevelName);
		Engine.Run(1.5f);
		Assert.Equal(SceneManager.mainMenu, Application.loadedLevelName);
	}

	[Fact]
	public void TheFirstRunUnlocksTheDefaultLevelsCountsTheLaunchAndLaterStartsKeepWhatWasSaved() {
		Start();
		// Right after the start, before any run, level 1 is unlocked, level 2 is not, and the
		// launch count is 1. Running on must not count the launch again.
		Assert.True(PrefsKeys.getLevelKeyBool(new LevelParams(PrefsKeys.LevelType.FirstChapter, 1), PrefsKeys.LevelKey.Unlocked, false));
		Assert.False(PrefsKeys.getLevelKeyBool(new LevelParams(PrefsKeys.LevelType.FirstChapter, 2), PrefsKeys.LevelKey.Unlocked, false));
		Assert.Equal(1, PrefsKeysMain.getLaunchCnt());
		Engine.Run(0.5f);
		Assert.Equal(1, PrefsKeysMain.getLaunchCnt());
		// Level 2 is unlocked by hand so the next start can show it keeps saved prefs rather than
		// resetting them to first-run values.
		PrefsKeys.setLevelKeyBool(new LevelParams(PrefsKeys.LevelType.FirstChapter, 2), PrefsKeys.LevelKey.Unlocked, true);

		Restart();
		Start();
		Assert.True(PrefsKeys.getLevelKeyBool(new LevelParams(PrefsKeys.LevelType.FirstChapter, 2), PrefsKeys.LevelKey.Unlocked, false));
		Assert.Equal(2, PrefsKeysMain.getLaunchCnt());
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, false)]
	[InlineData(RuntimePlatform.IPhonePlayer, true)]
	public void TheFirstRunTurnsReplaysOnFromThePlatformsMinimumQuality(RuntimePlatform platform, bool replays) {
		RuntimePlatform before = Application.platform;
		Application.platform = platform;
		// The platform is put back even if the start throws. Both platforms get quality level 1,
		// and only the iPhone case turns replays on.
		try { Start(); } finally { Application.platform = before; }
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.Equal(replays, PrefsKeysMain.getReplaysOn());
	}

	[Fact]
	public void OfflineAFailedSignInOnResumeLeavesThePlayerInTheLevel() {
		// With sign-in failing and no network, a pause and resume must leave the player in the
		// level scene.
		Environment.SetEnvironmentVariable("BRAINCLOUD_FAIL", "1");
		Application.internetReachability = NetworkReachability.NotReachable;
		PlayLevel(1);
		Host.Execute("pause");
		Host.Execute("resume");
		Engine.Run(0.5f);
		Assert.Equal(Scenes.LevelScenes[0], Application.loadedLevelName);
	}
}
