using UnityEngine;

/// <summary>
/// In the first scene, once a launch: the first-run prefs, the levels unlocked by default and the launch
/// count; the stats counter's clock starts; the saved settings are applied.
/// </summary>
public class StartUpInitializer : MonoBehaviour {
	public PrefsInitializer prefsInitializer;

	void Awake() {
		prefsInitializer.initializeAll();
		GeneralStatsCounter.Instance.isCountingTime = true;
		SettingsController.applySettingsFromPrefs();
	}
}
