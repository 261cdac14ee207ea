using UnityEngine;

/// <summary>
/// This is absolutely essential to deletes the entire PlayerPrefs.
/// I don't know why Unity3d can't have a clear and easy to find function for this, but
/// SUB SCENES ARE TREATED DIFFERENTLY!
/// We have to use a workaround as of right now.
/// </summary>
public class PrefsDeleter : MonoBehaviour {
	/// <summary>
	/// Wipes every saved preference each time an object carrying this component starts, including
	/// keys written by MainPrefsInitializer.
	/// </summary>
	void Start () {
		PlayerPrefs.DeleteAll();
	}
}

/// <summary>
/// Note that this script might only get executed within on level (the central game object, which′s called
/// zalviRel and either is a singleton and/or - is implemented on the start-up level
/// Check the encrypted_prefs_instructions_multi_platform_guidelines.doc 
/// </summary>
public class MainPrefsInitializer : MonoBehaviour {

	/// <summary>
	/// Written as the current version on every start; the value stored on the previous start
	/// becomes the last version.
	/// </summary>
	public int currentVersion = 1000; // Encrypted preferences spread accross all levels and must be initialized afterward. E.g. Version 1.0.0 = 001.000.000

	[Header("On / OFF Samples")]
	public bool testPlayerPrefs; // For Tests
	public bool ADS_ENABLED = true; // ADS on or off - should only be overriden when it was not enabled or disabled yet, otherwise only changed by the player through the options menu.
	public bool ALWAYS_OVERRIDE_ADS = false; // Turn ALWAYS_OVERRIDE_ADS ON when you want to release an app with specific settings (0.85 might have ADS active in the settings)

	[Header("Qualities and their Initialization")]
	public QualityInitializer qualityInit;
	public int replaysMinimumQualityAndroid = 2; // 0 Fastest -> 3 Fantastic // In some levels the Quality is already evaluated (too high quality causes lag)
	public int replaysMinimumQualityIOS = 1; // See above - Fastest has the hardest issues with animation, shadows etc, so I′ve made this Fast by default.
	public int replaysMinimumQualityOther = 123; // Dev-Build start
	public bool musicOn = false; // Initialize Music state on or OFF
	public bool soundOn = false; // Initialize Sound state on or OFF
	public float musicVolume; // Initialize Musical Volume = number between 0.0f and 1.0f - inclusive
	public float soundVolume;  // Initialize Effects volume = number between 0.0f and 1.0f - inclusive
	public bool faceCamOn = false; // Initialize FaceCam state on or OFF - Only works when the zalviRel FaceCam script has been initialized in the level
	private const int SALT_DONT_EVER_CHANGE_THIS = 74632543;

	[Header("Player Prefs Keys")]
	public int GOLD;
	public int GEMS;
	

	/// <summary>
	/// Volumes are clamped to 0..1 first because they are written below, and only on a first run.
	/// </summary>
	public void initializeAll() {
		//Sanitize Values:
		if (musicVolume < 0) {
			musicVolume = 0;
		}
		else if (musicVolume > 1) {
			musicVolume = 1;
		}
		
		if (soundVolume < 0) {
			soundVolume = 0;
		}
		else if (soundVolume > 1) {
			soundVolume = 1;
		}

		// Runs before every initializer so that each key reads as missing and gets its first-run
		// value; the launch count starts over at 1.
		if (testPlayerPrefs) { // Delete player prefs every restart
			PlayerPrefs.DeleteAll();
		}
		initializeSettings(); // Quality, Replays, Music, Sound initialization
		initializeMainPrefs(); // Version
		initializeGeneralStatistics(); // Rando stats
		initializeGeneralPlayerKeys(); // bool if all _levels are already unlocked - saves a lot of time
	}
	/// <summary>
	/// Executed on EVERY start-up.
	/// Initializes values to reconstruct a history of starts with the game.
	/// Detect first Launch when there is no PlayerPref for it yet, next version upon game separates an upgrade or re-install
	/// etc...
	/// </summary>
	public void initializeMainPrefs() {
		
		//set When the Game got Started the first time.
		if (!SimpleCrypt.HasKey(PrefsKeysMain.isFirstLaunch)) {
			PrefsKeysMain.setFirstLaunch(true);
		}
		

		//set at which version the game started:
		if (!SimpleCrypt.HasKey(PrefsKeysMain.lastVersion)) {
			PrefsKeysMain.setLastVersion(0);
		} else {
			// Must be read before the current version is overwritten below. With no stored last
			// version it is set to 0.
			PrefsKeysMain.setLastVersion(PrefsKeysMain.getCurrentVersion(0));
		}
		PrefsKeysMain.setCurrentVersion(currentVersion); // Don't forget to update this value!!

		//set When the Game got Started the LAST TIME:
		if (!SimpleCrypt.HasKey(PrefsKeysMain.lastLaunchTime)) {
			PrefsKeysMain.saveLastLaunchTime("0");
		} else {
			// Must be read before saveCurrentLaunchTime replaces the current launch time.
			PrefsKeysMain.saveLastLaunchTime(PrefsKeysMain.getCurrentLaunchTime("0"));
		}
		PrefsKeysMain.saveCurrentLaunchTime();
		
		//Ads
		if (!SimpleCrypt.HasKey(PrefsKeysMain.adsEnabled) || ALWAYS_OVERRIDE_ADS) {
			PrefsKeysMain.setAdsEnabled(ADS_ENABLED);
		}

		//notification asked (options screen)
		if (!SimpleCrypt.HasKey(PrefsKeysMain.notificationAsked)) {
			PrefsKeysMain.setNotificationAsked(false);
		}

	}
	/// <summary>
	/// Mostly for Stats + Debugging.
	/// </summary>
	public void initializeGeneralStatistics() {
		
		//How many times has the game been opened till now??
		if (!SimpleCrypt.HasKey(PrefsKeysMain.launchCnt)) {
			// Seeded with 0, then incremented, so the first launch is stored as 1.
			PrefsKeysMain.setLaunchCnt(0);
		}
		PrefsKeysMain.setLaunchCnt(PrefsKeysMain.getLaunchCnt(0) + 1);
		
		//TOTAL TIME PLAYED:
		if (!SimpleCrypt.HasKey(PrefsKeysMain.totalTimePlayed)) {
			PrefsKeysMain.setTotalTimePlayed(0f);
		}
		
		if (!SimpleCrypt.HasKey(PrefsKeysMain.totalTimeApplicationActive)) {
			PrefsKeysMain.setTotalTimeAppActive(0);
		}
		
		if (!SimpleCrypt.HasKey(PrefsKeysMain.totalLevelsLoaded)) {
			PrefsKeysMain.setLevelsLoaded(0);
		}
		
		
		if (!SimpleCrypt.HasKey(PrefsKeysMain.totalScenesLoaded)) {
			PrefsKeysMain.setScenesLoaded(0);
		}
		
		if (!SimpleCrypt.HasKey(PrefsKeysMain.totalApplicationActivations)) {
			PrefsKeysMain.setTotalAppActiveCnt(0);
		}
		
		
		if (!SimpleCrypt.HasKey(PrefsKeysMain.totalGemsBought)) {
			PrefsKeysMain.setTotalGemsBought(0);
		}
		
		if (!SimpleCrypt.HasKey(PrefsKeysMain.totalGemsCollected)) {
			PrefsKeysMain.setTotalGemsCollected(0);
		}
		
		if (!SimpleCrypt.HasKey(PrefsKeysMain.totalGoldBought)) {
			PrefsKeysMain.setTotalGoldBought(0);
		}
		
		if (!SimpleCrypt.HasKey(PrefsKeysMain.totalGoldCollected)) {
			PrefsKeysMain.setTotalGoldCollected(0);
		}
	}
	public int getDefaultQuality() {
		if (qualityInit != null) {
			return qualityInit.getDeviceQuality();
		}
		// Used when no QualityInitializer is assigned.
		return 0; // Fastest means FASTEST ON EVERY DEVICE!
	}
	public void initializeSettings() {

		//MUSIC:
		if (!SimpleCrypt.HasKey(PrefsKeysMain.musicOn)) {
			PrefsKeysMain.setMusicOn(musicOn);
		}
		
		//SOUND:
		if (!SimpleCrypt.HasKey(PrefsKeysMain.soundOn)) {
			PrefsKeysMain.setSoundOn(soundOn);
		}
		
		//Music-Volume
		if (!SimpleCrypt.HasKey(PrefsKeysMain.musicVolume)) {
			PrefsKeysMain.setMusicVolume(musicVolume);
		}
		
		//SOUND-Volume
		if (!SimpleCrypt.HasKey(PrefsKeysMain.soundVolume)) {
			PrefsKeysMain.setSoundVolume(soundVolume);
		}
		
		bool isReplayPossible = false;
		int minimumQuality = 0;
		// minimumQuality is raised only when both the default and the current quality keys are
		// missing. Otherwise it stays 0, and the check below passes for any quality level of 0 or
		// more.
		if (!SimpleCrypt.HasKey(PrefsKeysMain.defaultQuality)) {
			int deviceQuality = getDefaultQuality();
			PrefsKeysMain.setDefaultQuality(deviceQuality);
			if (!SimpleCrypt.HasKey(PrefsKeysMain.quality)) {
				PrefsKeysMain.setQuality(deviceQuality);
				if (qualityInit != null) {
					// The device quality is applied only on this first-run path.
					qualityInit.applyQualityIfDifferent(deviceQuality); // Initial will not check, as of reloading a level.
				}
				if (Application.platform == RuntimePlatform.Android) {
					minimumQuality = replaysMinimumQualityAndroid;
				} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
					minimumQuality = replaysMinimumQualityIOS;
				} else {
					minimumQuality = replaysMinimumQualityOther;
				}
			}
		}
		// Compares against the level that is active now, which applyQualityIfDifferent may just have
		// changed. The result is stored only if the replays key is missing.
		if (QualitySettings.GetQualityLevel() >= minimumQuality) {
			isReplayPossible = true;
		}
		
		//REPLAYS:
		if (!SimpleCrypt.HasKey(PrefsKeysMain.replaysOn)) {
			PrefsKeysMain.setReplaysOn(isReplayPossible);
			
		}
		
		//FaceCam:
		if (!SimpleCrypt.HasKey(PrefsKeysMain.faceCamOn)) {
			PrefsKeysMain.setFaceCamOn(faceCamOn);
		}
	}
	
	public void initializeGeneralPlayerKeys() {
		if (!SimpleCrypt.HasKey(PrefsKeysMain.unlockAllLevels)) {
			PrefsKeysMain.setUnlockAllLevels(false);
		}
		
		// GOLD and GEMS are starting amounts only. Changing them later does not alter an existing
		// save.
		if (!SimpleCrypt.HasKey(PrefsKeysMain.gold)) {
			PrefsKeysMain.setGold(GOLD);
		}
		
		if (!SimpleCrypt.HasKey(PrefsKeysMain.gems)) {
			PrefsKeysMain.setGems(GEMS);
		}
	}
}
