/*
 * Moves the rater and gameplay settings between their static fields and backend prefs under fixed
 * keys. The keys match the property names BrainCloudStats reads from the server. Each read passes
 * the current static value as the default, so an unset key leaves that value unchanged.
 */
using UnityEngine;

public class BraincloudPrefsManager : MonoBehaviour 
{
	public static void saveGameplaySettingsToPrefs()
	{
		// Ints go through PrefsKeysBackend, which adds its prefix before storing them in
		// SimpleCrypt.
		PrefsKeysBackend.setBackendKeyInt("gameplay_chickenLife",ChickenLifeSetter.ChickenLife);
		PrefsKeysBackend.setBackendKeyInt("gameplay_lifeLossToActivate",ChickenLifeSetter.LifeLossToActivate);
	}

	public static void readGameplaySettingsFromPrefs()
	{
		// Assigning through the ChickenLife and LifeLossToActivate setters clamps stored values as
		// well.
		ChickenLifeSetter.ChickenLife = PrefsKeysBackend.getBackendKeyInt("gameplay_chickenLife",ChickenLifeSetter.ChickenLife);
		ChickenLifeSetter.LifeLossToActivate = PrefsKeysBackend.getBackendKeyInt("gameplay_lifeLossToActivate",ChickenLifeSetter.LifeLossToActivate);
	}

	public static void readRaterSettingsFromPrefs()
	{
		RaterController.requiredLevelLoadsFirstTime = PrefsKeysBackend.getBackendKeyInt("rater_requiredLevelLoadsFirstTime", RaterController.requiredLevelLoadsFirstTime);
		RaterController.minLevelCompletedToShowRater = PrefsKeysBackend.getBackendKeyInt("rater_minLevelCompletedToShowRater", RaterController.minLevelCompletedToShowRater);
		RaterController.maxLevelCompletedToShowRater = PrefsKeysBackend.getBackendKeyInt("rater_maxLevelCompletedToShowRater", RaterController.maxLevelCompletedToShowRater);
	}

	public static void saveRaterSettingsToPrefs()
	{
		PrefsKeysBackend.setBackendKeyInt("rater_requiredLevelLoadsFirstTime",RaterController.requiredLevelLoadsFirstTime);
		PrefsKeysBackend.setBackendKeyInt("rater_minLevelCompletedToShowRater",RaterController.minLevelCompletedToShowRater);
		PrefsKeysBackend.setBackendKeyInt("rater_maxLevelCompletedToShowRater",RaterController.maxLevelCompletedToShowRater);
	}
}
