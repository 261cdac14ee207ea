using UnityEngine;

/// <summary>
/// In the first scene: the first-run prefs and the levels unlocked by default, the launch count and the
/// saved settings, once a launch.
/// </summary>
public class StartUpInitializer : MonoBehaviour {
	public PrefsInitializer prefsInitializer;

	void Awake() {
		prefsInitializer.initializeAll();
		GeneralStatsCounter.Instance.StartStatsCounter();
		SettingsController.applySettingsFromPrefs();
	}
}
