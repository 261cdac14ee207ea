using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine with the example's scenes and a prefs file of the test's own.</summary>
public abstract class World : IDisposable {
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected World() {
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_FILE", prefsFile);
		Environment.SetEnvironmentVariable("BRAINCLOUD_FAIL", null);
		Environment.SetEnvironmentVariable("BRAINCLOUD_PROPERTIES_FILE", null);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Engine.Reset();
		NewProcess();
		UnityEngine.Random.seed = 7;
		Scenes.RegisterAll();
	}

	/// <summary>What a new process starts without: the settings not yet applied and no backend session.</summary>
	static void NewProcess() {
		System.Reflection.BindingFlags statics = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
		typeof(SettingsController).GetField("isInited", statics).SetValue(null, false);
		typeof(BrainCloudWrapper).GetField("instance", statics).SetValue(null, null);
	}

	/// <summary>Starts the program, lets it reach the main menu and plays the level as the level choice does,
	/// with the tutorial done unless asked otherwise, for the seconds its start takes.</summary>
	protected void PlayLevel(int number, bool tutorialDone = true, float seconds = 1.5f) {
		Engine.StartScene(Scenes.First);
		Engine.Run(0.5f);
		PrefsKeysMain.setTutorialFinished(tutorialDone);
		Levels.Instance.loadLevel(new LevelParams(PrefsKeys.LevelType.FirstChapter, number), true);
		Engine.Run(seconds);
	}

	/// <summary>Turns the player towards the named object.</summary>
	protected static void Aim(string target) {
		Transform player = GameObject.Find("Player").transform;
		Vector3 d = GameObject.Find(target).transform.position - player.position;
		d.y = 0f;
		player.rotation = Quaternion.LookRotation(d);
	}

	/// <summary>A press of the HUD's shoot button, and half a second.</summary>
	protected static void Shoot() {
		Send("LevelGUIController", "shootPressed");
		Send("LevelGUIController", "shootReleased");
		Engine.Run(0.5f);
	}

	/// <summary>Time at the real rate, as the tutorial sets it, so that shots and cinematics take seconds.</summary>
	protected static void RealTime() {
		TimeController.Instance.adjustTime = false;
		TimeController.Instance.gameMode();
	}

	/// <summary>What the program writes to standard output (the game's log) while the action runs.</summary>
	protected static string Logged(Action action) {
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(console); }
		return log.ToString();
	}

	protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	protected static void Send(string objectName, string method, object arg = null) {
		GameObject go = GameObject.Find(objectName);
		if (arg == null) go.SendMessage(method); else go.SendMessage(method, arg);
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>A second start of the program on the same prefs file.</summary>
	protected void Restart() {
		Reset();
		NewProcess();
		Scenes.RegisterAll();
	}

	/// <summary>Ends the run; an exception that the game's scripts threw fails the test.</summary>
	static void Reset() {
		Exception[] thrown = Engine.exceptions.ToArray();
		Engine.Reset();
		Assert.Empty(thrown);
	}

	public virtual void Dispose() {
		File.Delete(prefsFile);
		Reset();
	}
}
