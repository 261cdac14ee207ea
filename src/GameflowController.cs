/*
 * Runs the flow of one level scene. Awake hands the player object to the movement and NPC
 * controllers and resets GameState. Start then launches a coroutine that waits in real time and
 * sets up the objectives, flare and radar. That coroutine marks the scene initialized and branches
 * into the intro, the tutorial or the plain HUD before hiding the loading panel. While play runs,
 * Update and countTime share currentTime as an upward clock or a per-second count-down, and pause,
 * resume, win and fail drive GameState flags, TimeController and GUI popups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameflowController : GameflowControllersBase {
	
	/// <summary>
	/// Seconds shown on the GUI timer: Update adds frame time to it, and after startTimer countTime
	/// subtracts one per second from the same value.
	/// </summary>
	private float currentTime;
	
	public ObjectInitializer initializer;
	
	public MovementController moveController;
	
	public GameObject playerObject;
	public NPCController npcController;
	
	public MusicPlayer musicPlayer;
	
	/// <summary>
	/// Awake runs before Start, so the player object is bound and GameState reset before the
	/// coroutine started in Start reads them.
	/// </summary>
	void Awake() {
		setPlayerObject(playerObject);
		GameState.Instance.StartState();
		GameState.Instance.SetPlayerTransform(playerObject.transform);
		
		// The first-launch preference is cleared on every load of this scene.
		PrefsKeysMain.setFirstLaunch(false);
	}
	void Start() {
		// Started by name, so StopCoroutine with the same string could stop it.
		StartCoroutine("initializeObjectivesAndShowGUI");
		
		currentTime = 0;
		
		
		// Music is muted only when a MusicPlayer singleton exists; the sound mute below has no
		// such check.
		if (!PrefsKeysMain.getMusicOn() && MusicPlayer.Instance!=null) {
			MusicPlayer.Instance.setMusic(false);	
		}
		if (!PrefsKeysMain.getSoundOn()) {
			SoundManager.Mute();	
		}
		
		if (MusicPlayer.Instance !=null) {
			// The loop change runs whatever the music preference is.
			MusicPlayer.Instance.changeLoop(1);
		}
		LevelStatsManager.Instance.startLevelStats();
	}
	
	/// <summary>
	/// Counts elapsed time upward only while unpaused and no count-down runs; the display gets the
	/// value before this frame's delta is added.
	/// </summary>
	void Update() {
		if (!GameState.Instance.pausedGame) {
			// During a count-down this still pushes the value every unpaused frame, so the display
			// shows the falling seconds.
			GuiController.Instance.setTimer(currentTime);
			if (!IsInvoking("countTime")) {
				currentTime+=Time.deltaTime;
			}
		}
	}
	
	IEnumerator initializeObjectivesAndShowGUI() {
		float startTime = Time.realtimeSinceStartup;
		float showAfter = 0.2f;
		// realtimeSinceStartup ignores Time.timeScale, so this 0.2 s wait finishes even while time
		// is scaled to zero.
		while( (Time.realtimeSinceStartup)-startTime < showAfter ) {
			yield return null;
		}
		LevelRequirements req = Levels.Instance.getActiveLevelRequirements();
		GuiController.Instance.setPausePopupObjectives(req.type);
		// The objective progress starts at zero; a requirement value of 5 shows "0/5".
		GuiController.Instance.updatePausePopupObjectives("0/" + req.value);
		VisualEffectsSingleton.Instance.showConventionalFlare(moveController.playerObject.transform.position,null,false,LightController.FlareType.conventional,1,true);
		
		EnemyRadar.Instance.initializeRadar();
		
		// The flag is set before any branch below, so an intro or tutorial starts with the scene
		// already marked initialized.
		GameState.Instance.initializedScene=true;
		
		// The intro wins if it exists. Otherwise the tutorial starts only when neither the saved
		// preference nor the static session flag says it is finished. Every other path moves the
		// player to the checkpoint, if there is one, and shows the HUD, radar and objective label.
		if(IntroController.Instance!=null) {
			IntroController.Instance.playIntroAnimation(this);
		} else if(TutorialSingleton.Instance!=null) {
			if(!PrefsKeysMain.getTutorialFinished()) {
				if(!TutorialSingleton.tutorialFinished) {
					GuiController.Instance.hideHUD();
					TutorialSingleton.Instance.startTutorial(this);	
				} else {
					// The tutorial was finished in this session but not saved. Play resumes at the
					// tutorial checkpoint, and showLevelRequirements shows no label here because
					// the saved preference is still false.
					if(TutorialSingleton.CheckPointPosition!=null) {
						playerObject.transform.position = TutorialSingleton.CheckPointPosition.position;
					}
					GuiController.Instance.GuiReceiver.showHUD(false,true,true,true,false,true);
					GuiController.Instance.GuiReceiver.showRadar();
					showLevelRequirements(req);
				}
			} else {
				if(TutorialSingleton.CheckPointPosition!=null) {
					playerObject.transform.position = TutorialSingleton.CheckPointPosition.position;
				}
				GuiController.Instance.GuiReceiver.showHUD(false,true,true,true,false,true);
				GuiController.Instance.GuiReceiver.showRadar();
				showLevelRequirements(req);
			}
			
		} else {
			// The checkpoint is read through the static member, so a position can apply even when
			// no TutorialSingleton instance exists.
			if(TutorialSingleton.CheckPointPosition!=null) {
				playerObject.transform.position = TutorialSingleton.CheckPointPosition.position;
			}
			GuiController.Instance.GuiReceiver.showHUD(false,true,true,true,false,true);
			GuiController.Instance.GuiReceiver.showRadar();
			showLevelRequirements(req);
		}
		
		startTime = Time.realtimeSinceStartup;
		showAfter = 0.3f;
		while( (Time.realtimeSinceStartup)-startTime < showAfter ) {
			yield return null;
		}
		
		GuiController.Instance.hideLoadingPanel();
		
		// The joystick stays hidden under the same conditions that start the intro or the tutorial
		// above.
		bool showJoystick = true;
		if(IntroController.Instance!=null)
			showJoystick=false;
		if(TutorialSingleton.Instance!=null && !PrefsKeysMain.getTutorialFinished() && !TutorialSingleton.tutorialFinished) {
			showJoystick = false;
		}
		if(showJoystick) {
			GuiController.Instance.showJoystick();
		}

	}
	
	/// <summary>
	/// A null argument falls back to the active level's requirements.
	/// </summary>
	public void showLevelRequirements(LevelRequirements req = null) {
		if(req==null)
			req = Levels.Instance.getActiveLevelRequirements();
		// Nothing is shown until the tutorial is marked finished in the saved preferences.
		if(PrefsKeysMain.getTutorialFinished()) {
			// Custom text wins over the generated Kill or Complete text; other objective types show
			// no label.
			if(req.customRequrementsText!=string.Empty && req.customRequrementsText.Length>0) {
				showObjectiveLabel(req.customRequrementsText);
			} else {
				if(req.type == LevelRequirements.Objective.Kill) {
					// For a value of 10 this shows the localized kill text, then "10", then the
					// localized enemies text, separated by spaces.
					showObjectiveLabel(Localization.Get(StringKeys.KILL_OBJECTIVE)+" "+req.value+" "+Localization.Get(StringKeys.OBJECTIVE_ENEMIES));
				}else if(req.type == LevelRequirements.Objective.Complete){
					showObjectiveLabel(Localization.Get(StringKeys.COMPLETE_OBJECTIVE));
				}
			}
		}
	}
	private void showObjectiveLabel(string objective) {
		GuiController.Instance.showLabel(
			objective,
			10, //fontsize
			Color.white, //text color
			LabelController.SHORT_DISPLAY_TIME,
			false,
			LabelController.LabelAnchors.Center,60,
			false,false,false,true,0.3f
		);
	}
	/// <summary>
	/// This hides the non-virtual base method. moveController must be assigned, while npcController
	/// is optional.
	/// </summary>
	public void setPlayerObject(GameObject go) {
		playerObject=go;
		moveController.setPlayerObject(playerObject);
		if(npcController!=null) {
			npcController.setPlayerObject(playerObject.transform);
		}
	}
	/// <summary>
	/// Calls countTime every second after one second, counting down from currentTime, the same
	/// field Update counts up until then.
	/// </summary>
	public void startTimer() {
		InvokeRepeating("countTime",1.0f,1.0f);
	}
	
	/// <summary>
	/// Each call subtracts one whole second. Counting down from 3.4, the calls give 2.4, 1.4, 0.4
	/// and then -0.6, and that fourth call reaches TimeOver.
	/// </summary>
	void countTime() {
		
		--currentTime;
		if (currentTime <= 0) {
			TimeOver();
		}
	}
	
	/// <summary>
	/// Formats as minutes:seconds:hundredths. For 75.25, minutes is 1, the remainder is 15.25 with
	/// 15 whole seconds, and the hundredths are (1525 - 1500) = 25, so the result is "01:15:25"
	/// (float rounding can shift the last digit).
	/// </summary>
	static string formatTime(float time) {
		int minutes = ((int)time)/60;
		time = time%60;
		int intTime = (int)time;
		int remains = (int) (time*100f - intTime*100);
		string formated = minutes.ToString("00")+":"+intTime.ToString("00")+":"+remains.ToString("00");
		return formated;
	}
	
	/// <summary>
	/// This class does not declare endTimeChallenge, so the call runs the base version.
	/// </summary>
	public  void TimeOver() {
		endTimeChallenge();
	}
	
	public void togglePause() {
		if(GameState.Instance.pausedGame) {
			resumeGame();
		} else {
			pauseGame();
		}
	}
	/// <summary>
	/// The HUD state must be saved before hideHUD, so that resumeGame can restore what was visible.
	/// </summary>
	public override void pauseGame() {
		GameState.Instance.pausedGame=true;
		GuiController.Instance.GuiReceiver.saveCurrentHudState();
		GuiController.Instance.GuiReceiver.hideHUD();
		TimeController.Instance.SetPaused(true);
		GuiController.Instance.showPausePopup();
		TimeEffectsController.Instance.SwitchGrey(true);

	}
	
	public void settingsPressed() {
		GuiController.Instance.showSettingsPopup();
	}
	
	/// <summary>
	/// While the tutorial is unfinished, resume restarts the tutorial instead: pausedGame, the time
	/// pause and the grey effect are left as they are.
	/// </summary>
	public override void resumeGame() {
		if(TutorialSingleton.Instance!=null && !PrefsKeysMain.getTutorialFinished() && !TutorialSingleton.tutorialFinished) {
			GuiController.Instance.hideHUD();
			TutorialSingleton.Instance.startTutorial(this);	
		} else {
			GameState.Instance.pausedGame=false;
			TimeController.Instance.SetPaused(false);
			GuiController.Instance.hideCurrentPopup();
			// Restores the HUD state that pauseGame saved.
			GuiController.Instance.GuiReceiver.loadCurrentHudStateAndShow();
			TimeEffectsController.Instance.SwitchGrey(false);
		}
	}
	
	public void playLastEnemyDeathAnimation(Transform lastEnemyTransform) {
		CinematicContrroller.Instance.playEnemyDeathAnimation(lastEnemyTransform,this);
	}
	
	public void playPlayerDeathAnimation() {
		CinematicContrroller.Instance.playPlayerDeathAnimation(this);
	}
	
	/// <summary>
	/// Marks the game finished and stops movement with a zero vector before pausing. The time stats
	/// are stopped and saved before the failure is recorded, and then the failed popup is shown.
	/// </summary>
	public void gameFailed() {
		GameState.Instance.gameFinished=true;
		moveController.endMove(Vector2.zero);
		GameState.Instance.pausedGame=true;
		GuiController.Instance.GuiReceiver.hideHUD();
		TimeController.Instance.SetPaused(true);
		LevelStatsManager.Instance.stopCountingTimeAndSave();
		LevelStatsManager.Instance.saveLevelFailed();
		GuiController.Instance.showGameFailedPopup();
	}
	
	/// <summary>
	/// Stops the level the same way as gameFailed, then records a win. First-time wins also unlock
	/// reward levels and may ask for a rating.
	/// </summary>
	public void gameWon() {
		GameState.Instance.gameFinished=true;
		
		moveController.endMove(Vector2.zero);
		GameState.Instance.pausedGame=true;
		GuiController.Instance.GuiReceiver.hideHUD();
		
		TimeController.Instance.SetPaused(true);
		
		LevelData data = Levels.Instance.getActiveLevelData();
		bool lastLevel = isThisLastLevel(data);
		
		// Time is unpaused again right after the pause above, before the null checks, so it is
		// running even when data or prefs is missing.
		GuiController.Instance.showTimerButton();
		TimeController.Instance.SetPaused(false);
		UnpitchedSoundPlayer.Instance.playSound(UnpitchedSoundPlayer.SoundTypes.levelCompleted,1,1);
		
		// Missing level data or prefs logs an error and returns before any stats, unlocks or
		// popup.
		if (data == null) {
			Debug.LogError("GameFlowController, gameWon(), data == null!");
			return;
		}
		LevelPrefs prefs = data.levelPrefs;
		if (prefs == null) {
			Debug.LogError("GameFlowController, gameWon(), prefs == null!");
			return;
		}
		
		LevelStatsManager.Instance.stopCountingTimeAndSave();
		
		// A level not yet completed counts as a first win here.
		if (!prefs.completed) {
			if (RaterController.shouldAskForRater(Levels.Instance.activeLevelIndex)) {
				StaticHelpers.Log("Gameflow.RaterShouldBeShown");
				TimeController.Instance.SetPaused(false);
				GuiController.Instance.showRateUsPopup();
			}
			List<RewardData> rewards = data.rewards;
			if (rewards!=null && rewards.Count>0) {
				int count = rewards.Count;
				for (int i=0; i<count; ++i) {
					if (rewards[i].type == RewardData.RewardType.Level) {
						// The Unlocked key is written only when it is not already true.
						if (!PrefsKeys.getLevelKeyBool(rewards[i].levelParams,PrefsKeys.LevelKey.Unlocked,false)) {
							PrefsKeys.setLevelKeyBool(rewards[i].levelParams,PrefsKeys.LevelKey.Unlocked,true);
						}
					}
				}
			}
			LevelStatsManager.Instance.saveLevelSucceededFistTime();
			
		} else {
			LevelStatsManager.Instance.saveLevelSucceeded();
		}
		
		showLevelFinishedPopup(lastLevel);
		
		// Reloads Levels from prefs after the unlock flags written above.
		Levels.Instance.loadDataFromPrefs();
		
	}
	
	/// <summary>
	/// Returns false as soon as one reward of type Level exists; a null or empty reward list counts
	/// as the last level.
	/// </summary>
	bool isThisLastLevel(LevelData data) {
		List<RewardData> rewards = data.rewards;
		if(rewards!=null && rewards.Count>0) {
			int count = rewards.Count;
			for(int i=0; i<count; ++i) {
				if(rewards[i].type==RewardData.RewardType.Level) {
					return false;
				}
			}
			return true;
		} 
		return true;
	}

	
	/// <summary>
	/// Picks the normal or the last-level popup, then shows the timer button and unpauses time
	/// again.
	/// </summary>
	void showLevelFinishedPopup(bool lastLevel) {
		if (!lastLevel) {
			GuiController.Instance.showGameWonPopup();
		} else {
			GuiController.Instance.showLastLevelFinishedPopup();
		}
		GuiController.Instance.showTimerButton();
		TimeController.Instance.SetPaused(false);
	}

	void actualGameResume() {
	}
	
	/// <summary>
	/// After the game has finished, restart goes straight to the confirmation's yes callback with
	/// null; during play it asks for confirmation first. exitToMenu follows the same rule.
	/// </summary>
	public void restartLevel() {
		if (GameState.Instance.gameFinished) {
			PopupCallbackManager.restartGameConfirmationYesPressed(null);	
		} else {
			GuiController.Instance.showRestartGameConfirmationPopup();	
		}
	}
	
	public void exitToMenu() {
		if (GameState.Instance.gameFinished) {
			PopupCallbackManager.quitToMainMenuConfirmationYesPressed(null);	
		} else {
			GuiController.Instance.showQuitGameConfirmationPopup();
		}
	}
	
	public void loadMainMenu() {
		Application.LoadLevel(SceneManager.mainMenu);
	}
	
	///
	/// GAME COMPLETED FUNCTIONS
	/// 
	
	public void gameFinishedNextLevelPressed() {
		// The first reward of type Level is loaded as the next level. With none, only a warning
		// with the level's number, part number and type is logged.
		List<RewardData> rewards = Levels.Instance.getActiveLevelData().rewards;
		if (rewards!=null && rewards.Count>0) {
			int count = rewards.Count;
			for (int i=0; i<count; ++i) {
				if (rewards[i].type == RewardData.RewardType.Level) {
					Levels.Instance.loadLevel(rewards[i].levelParams, true);
					return;
				}
			}	
		}
		Debug.LogWarning("No Reward for this level! [Number] "+Levels.Instance.getActiveLevelData().levelParams.number+" [Part Number]"+Levels.Instance.getActiveLevelData().levelParams.partNumber+" [Type]"+Levels.Instance.getActiveLevelData().levelParams.type);
	}
	
	public void playRecording() {
	}
	
	public  void finishRecording() {
	}
	
	/// <summary>
	/// Uses the assigned musicPlayer field, not the MusicPlayer.Instance singleton used in Start.
	/// </summary>
	public void stopMusic() {
		if (musicPlayer!=null) {
			musicPlayer.stopMusic();	
		}
	}
	
	public void confirmationPopupYesPressed() {
		GuiController.Instance.confirmationPopupYesPressed();
	}
	public void confirmationPopupNoPressed() {
		GuiController.Instance.confirmationPopupNoPressed();	
	}
	
}
