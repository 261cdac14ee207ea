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
		Scenes.RegisterAll();
	}

	/// <summary>A second start of the program on the same prefs file.</summary>
	protected void Restart() {
		Engine.Reset();
		Scenes.RegisterAll();
	}

	public virtual void Dispose() {
		Engine.Reset();
		File.Delete(prefsFile);
	}
}
