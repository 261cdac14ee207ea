/*
 * Receiver for the main menu scene. On start it applies the saved sound volume (default 1), resets
 * Time.timeScale to 1, shows the fade-out and switches to music loop 0. The choose-level and
 * settings presses load their scenes.
 */
using UnityEngine;

public class MainMenuController : GuiReceiver 
{	
	/* Constructor */
	public MainMenuController():base()
	{}		
	
	// ----------------------------------------------------------------------
	// START
	// ----------------------------------------------------------------------
	private void Start()
	{		
		SoundManager.SetVolumeSFX( PrefsKeysMain.getSoundVolume(1f) );

		Time.timeScale = 1;

		GuiController.Instance.showFadeOut();

		MusicPlayer.Instance.changeLoop(0);
	}

	// ----------------------------------------------------------------------

	public override void mainMenuChooseLevelPressed()
	{		
		Application.LoadLevel(SceneManager.chooseLevel);
	}

	public override void mainMenuSettingsPressed() 
	{		
		Application.LoadLevel (SceneManager.settings);
	}
}
