using UnityEngine;

/// <summary>
/// In the first scene: the first-run prefs and the levels unlocked by default, the launch count and the
/// saved settings, once a launch. The launch is counted by the prefs initializer; the stats counter's clock
/// runs from the launch.
/// </summary>
public class StartUpInitializer : MonoBehaviour {
	public PrefsInitializer prefsInitializer;

	void Awake() {
		prefsInitializer.initializeAll();
		GeneralStatsCounter.Instance.isCountingTime = true;
		SettingsController.applySettingsFromPrefs();
	}
}
