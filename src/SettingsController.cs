/*
 * Moves settings values between stored preferences, the settings UI controls and the running game.
 * On Start, refreshSettings drops each control whose enabled flag is off, loads values from
 * PrefsKeysMain and initializes the remaining controls. closeSettings and exit read the controls'
 * floatValue back, save it to preferences and apply it, and exit then loads the main menu. The
 * static applySettings pushes values into sound, quality, frame rate and music, and
 * applySettingsFromPrefs does that once per run through the static isInited flag.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour {

	public SettingsGUIReceiverParent GameSound;
	public SettingsGUIReceiverParent GameMusic;
	public SettingsGUIReceiverParent GameQuality;
	public SettingsGUIReceiverParent GameSensitivity;
	public SettingsGUIReceiverParent GameEveryplay;

    public int      Quality;
    public int      EveryPlay;

    public bool     GameSoundEnabled = true;
    public bool     GameMusicEnabled = true;
    public bool     GameQualityEnabled = true;
    public bool     GameSensitivityEnabled = true;
    public bool     GameEveryplayEnabled = true;
    
    public float		SoundVolume = 1f;
    public float		MusicVolume = 1f;
    public float        Sensitivity = 0.3f;

    static bool isInited = false;

	private void Start() {
		refreshSettings();
	}
	
	private void readSettings() {
		// A null control, whether disabled or unassigned, keeps the loaded value, so that value is
		// saved back unchanged.
		if(GameSound != null) {
			SoundVolume	= GameSound.floatValue;
		}
		if(GameMusic != null) {
			MusicVolume	= GameMusic.floatValue;
		}
		if(GameQuality != null) {
			// Quality and Everyplay are held as floats on the parent and truncated here, so 1.0
			// becomes 1.
			Quality	= (int) GameQuality.floatValue;
		}
		if(GameSensitivity != null)
		{
			Sensitivity = GameSensitivity.floatValue;
		}
		if(GameEveryplay != null) {
			EveryPlay = (int) GameEveryplay.floatValue;
		}
	}
	
	private void loadSettings() {
		MusicVolume = PrefsKeysMain.getMusicVolume(1.0f);
		SoundVolume	= PrefsKeysMain.getSoundVolume(1.0f);
		Quality = PrefsKeysMain.getQuality(0);
		EveryPlay = PrefsKeysMain.getReplaysOn() ? 1 : 0;
		Sensitivity = PrefsKeysMain.getSensitivity(0.3f);
		MusicPlayer.Instance.setMusic(MusicVolume);
	}
	
	private void saveSettings() {
		PrefsKeysMain.setMusicVolume(MusicVolume);
		PrefsKeysMain.setSoundVolume(SoundVolume);
		PrefsKeysMain.setQuality(Quality);
		PrefsKeysMain.setReplaysOn(EveryPlay == 1 ? true : false);
		PrefsKeysMain.setSensitivity(Sensitivity);
		applySettings(MusicVolume, SoundVolume, Quality, EveryPlay == 1 ? true : false, Sensitivity);
	}
	
	public static void applySettings(float musicVolume_, float soundVolume_, int qualityLevel_, bool enableEveryplay_, float _sensitivity) {
		// A sound volume of 0 mutes effects; any other value sets the effects volume to 1.0 rather
		// than to soundVolume_.
		SoundManager.MuteSFX(soundVolume_ == 0 ? true : false);
		if(!SoundManager.IsSFXMuted()) {
			SoundManager.SetVolumeSFX(1.0f);
		}
		PrefsKeysMain.setSoundVolume(soundVolume_);
		PrefsKeysMain.setMusicVolume(musicVolume_);
		QualitySettings.SetQualityLevel(qualityLevel_);
		// Quality level 0 targets 30 frames per second, and any other level targets 60.
		if(qualityLevel_ == 0) {
			Application.targetFrameRate = 30;
		} else {
			Application.targetFrameRate = 60;
		}
		PrefsKeysMain.setReplaysOn(enableEveryplay_);
		MusicPlayer.Instance.setMusic(musicVolume_);
		PrefsKeysMain.setSensitivity(_sensitivity);
	}
	
	public static void applySettingsFromPrefs() {
		// isInited is static, so this runs once per application run, however many
		// SettingsController instances call it.
		if(!isInited) {
			applySettings(PrefsKeysMain.getMusicVolume(1.0f), 
				  	      PrefsKeysMain.getSoundVolume(1.0f), 
						  PrefsKeysMain.getQuality(0),
			    		  PrefsKeysMain.getReplaysOn(false),
			    		  PrefsKeysMain.getSensitivity(0.5f));
			isInited = true;
		}
	}
	
	public void closeSettings() {
        readSettings();
        saveSettings();
    }
	
	public void refreshSettings() {
		// Nulling a disabled control makes every later load, init and read skip it.
		if(!GameSoundEnabled) {
			GameSound = null;
		}
		if(!GameMusicEnabled) {
			GameMusic = null;
		}
		if(!GameQualityEnabled) {
			GameQuality = null;
		}
		if(!GameSensitivityEnabled) {
			GameSensitivity = null;
		}
		if(!GameEveryplayEnabled) {
			GameEveryplay = null;
		}
		
		loadSettings();
		if(GameSound != null) {
			GameSound.init(SoundVolume);
		}
		if(GameMusic != null) {
			GameMusic.init(MusicVolume);
		}
		if(GameQuality != null) {
			GameQuality.init(Quality);
		}
		if(GameSensitivity != null) {
			GameSensitivity.init(Sensitivity);
		}
		if(GameEveryplay != null) {
			GameEveryplay.init(EveryPlay);
		}
    }
	
	public void exit() {
		readSettings();
        saveSettings();
        Application.LoadLevel(SceneManager.mainMenu);
	}
}
