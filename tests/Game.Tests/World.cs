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
		UnityEngine.Random.seed = 7;
		Scenes.RegisterAll();
	}

	/// <summary>Starts the program, lets it reach the main menu and plays the level as the level choice does,
	/// with the tutorial done unless asked otherwise.</summary>
	protected void PlayLevel(int number, bool tutorialDone = true) {
		Engine.StartScene(Scenes.First);
		Engine.Run(0.5f);
		PrefsKeysMain.setTutorialFinished(tutorialDone);
		Levels.Instance.loadLevel(new LevelParams(PrefsKeys.LevelType.FirstChapter, number), true);
		Engine.Run(1.5f);
	}

	protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	protected static void Send(string objectName, string method, object arg = null) {
		GameObject go = GameObject.Find(objectName);
		if (arg == null) go.SendMessage(method); else go.SendMessage(method, arg);
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>A second start of the program on the same prefs file: a new process would also start with the
	/// settings not yet applied.</summary>
	protected void Restart() {
		typeof(SettingsController).GetField("isInited", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		Engine.Reset();
		Scenes.RegisterAll();
	}

	public virtual void Dispose() {
		Engine.Reset();
		File.Delete(prefsFile);
	}
}
