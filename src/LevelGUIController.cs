/*
 * Drives the in-level HUD as the active GUI receiver. It registers itself with GuiController on
 * Start, then turns show and hide requests into panel animations and input presses into calls on
 * GuiBindings. While the shoot button is held, a self-restarting coroutine sends a shot roughly
 * every 33 ms of real time until release or hide stops it. Every show and hide also records
 * whether its element should be visible. saveCurrentHudState freezes that record so temporary
 * hides leave it untouched, and loadCurrentHudStateAndShow re-shows whatever was recorded. Popup
 * getters return the inspector-assigned popups held in LevelGUIPopups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelGUIController : GuiReceiver 
{
	/// <summary>
	/// Inspector-filled references to the HUD widgets. The joystick uses its own alpha tween while
	/// the other panels use PanelAnimationInfo. The three triangles are moved by setCrosshairSize.
	/// </summary>
	[System.Serializable]
	public class LevelGUIElements 
	{		
		public JoyStickAlphaTween joyStick;
		public PanelAnimationInfo shootButton;
		public PanelAnimationInfo pauseButton;
		public PanelAnimationInfo pickUpWeaponButton;
		public PanelAnimationInfo timer;
		public PanelAnimationInfo ammo;
		public PanelAnimationInfo crosshair;
		public PanelAnimationInfo enemyRadar;
		public Transform TopCrosshairTriangle;
		public Transform LeftCrosshairTriangle;
		public Transform RightCrosshairTriangle;
		public TimerDigits timerDigits;
		public UILabel ammoLabel;
		public PausePopupObjectives popupObjectives;
		public GameObject shootButtonTutorialArrow;
	}

	/// <summary>
	/// Inspector-filled popup references returned by the getters below. The two title labels are
	/// written by setGameFinishedPopupLevelNumber.
	/// </summary>
	[System.Serializable]
	public class LevelGUIPopups 
	{
		public PopupDisplayer pausePopup;
		public PopupDisplayer quitGameConfirmationPopup;
		public PopupDisplayer restartGameConfirmationPopup;
		public PopupDisplayer levelFinishedPopup;
		public PopupDisplayer levelFailedPopup;
		public PopupDisplayer lastLevelFinishedPopup;

		public UILabel levelFinishedPopupTitle;
		public UILabel lastLevelFinishedPopupTitle;
	}

	public LevelGUIElements levelGUIElements;
	public LevelGUIPopups levelGUIPopups;
	public AnimationClip shakeAnimation;
	public GuiBindings guiBindings;

	/// <summary>
	/// Base distance unit for crosshair triangle offsets. It scales the size term and is also added
	/// once as a fixed gap, so even the smallest size keeps the triangles apart.
	/// </summary>
	private const float CROSSHAIR_POSITION_MULTIPLIER = 7.5f;
	public const int CROSSHAIR_SIZE_MAX = 5;
	public const int CROSSHAIR_SIZE_MIN = 1;
	/// <summary>
	/// True from shootPressed until release or hide. It stops a second coroutine chain from
	/// starting and decides whether the running chain keeps repeating.
	/// </summary>
	private bool shootButtonPressed = false;
	private bool pickUpWeaponButtonVisible = false;
	private bool ammoVisible = false;
	private bool radarVisible = false;

	/// <summary>
	/// Recorded visibility used by loadCurrentHudStateAndShow. Joystick, shoot, pause, timer and
	/// crosshair start as visible, while pick-up, ammo and radar (above) start hidden.
	/// </summary>
	private bool joyStickVisible = true;
	private bool shootButtonVisible = true;
	private bool pauseButtonVisible = true;
	private bool timerVisible = true;
	private bool crosshairVisible = true;

	public PanelAnimationInfo loadingPanel;

	/// <summary>
	/// While true, show and hide still animate elements but leave the recorded visibility flags
	/// unchanged.
	/// </summary>
	private bool lockCurrentHudState = false;

	// ----------------------------------------------------------------------

	public LevelGUIController() {
	}
	
	// ----------------------------------------------------------------------

	void Awake () 
	{
		
	}

	/// <summary>
	/// Registering here makes this controller the receiver; if GuiController is missing, the HUD
	/// still initialises but only an error is logged.
	/// </summary>
	void Start () {			
		if (GuiController.Instance != null) {
			GuiController.Instance.setReceiver(this);
		} else {
			Debug.LogError("LevelGUIController, Awake(), GuiController == null!!!");
		}
		
		setCrosshairSize(CROSSHAIR_SIZE_MAX);

		shootButtonPressed = false;

		initializeCallbacks();
	}
	
	// ----------------------------------------------------------------------

	private void initializeCallbacks() {
		// A one-element array with a null entry, passed as the argument list for both Yes
		// callbacks.
		Object[] neededArray = new Object[1];

		levelGUIPopups.quitGameConfirmationPopup.setCallbackFunctionYes(
			PopupCallbackManager.quitToMainMenuConfirmationYesPressed, neededArray);
		levelGUIPopups.restartGameConfirmationPopup.setCallbackFunctionYes(
			PopupCallbackManager.restartGameConfirmationYesPressed, neededArray);
	}	

	// ----------------------------------------------------------------------
	
	private IEnumerator sendShootPressedSignal() {	
		// Uses unscaled real time, so the ~0.0333 s wait still elapses when Time.timeScale is
		// changed.
		float startTime = Time.realtimeSinceStartup;

		while (Time.realtimeSinceStartup < startTime + 0.0333f) {
			yield return null;
		}

		// The next link is started before this shot is sent, so the chain continues at a steady
		// pace. Because the guard reads shootButtonPressed after the wait, a release during the
		// wait ends the chain after at most this one shot.
		if (shootButtonPressed) {			
			StartCoroutine("sendShootPressedSignal");
		}

		guiBindings.shootPressed();
	}
	
	// ----------------------------------------------------------------------
	
	public override void showJoystick() {
		// Every show and hide follows this pattern: the flag changes only when unlocked, but the
		// animation always runs.
		if (!lockCurrentHudState) {
			joyStickVisible = true;
		}

		// The joystick tween takes the opposite sense from Animate: fade(false) shows it and
		// fade(true) hides it.
		levelGUIElements.joyStick.fade(false);		
	}

	public override void showShootButton() {
		if (!lockCurrentHudState) {
			shootButtonVisible = true;
		}

		levelGUIElements.shootButton.Animate(true);
	}

	public override void showPauseButton() {
		if (!lockCurrentHudState) {
			pauseButtonVisible = true;
		}

		levelGUIElements.pauseButton.Animate(true);
	}

	public override void showPickUpWeaponButton() {		
		if (!lockCurrentHudState) {
			pickUpWeaponButtonVisible = true;
		}

		levelGUIElements.pickUpWeaponButton.Animate(true);
	}

	public override void showTimerButton() {		
		if (!lockCurrentHudState) {
			timerVisible = true;
		}

		levelGUIElements.timer.Animate(true);
	}

	public override void showAmmoButton() {		
		if (!lockCurrentHudState) {
			ammoVisible = true;
		}

		levelGUIElements.ammo.Animate(true);
	}
	
	public override void showCrosshair() {
		if (!lockCurrentHudState) {
			crosshairVisible = true;
		}

		levelGUIElements.crosshair.Animate(true);
	}
	
	public override void showRadar() {
		if (!lockCurrentHudState) {
			radarVisible = true;		
		}

		levelGUIElements.enemyRadar.Animate(true);
		// Besides animating the panel, the radar itself is switched on through its singleton;
		// hideRadar switches it off the same way.
		EnemyRadar.Instance.enableRadar(true);
	}


	// ----------------------------------------------------------------------
	
	public override void showHUD(bool joystick,bool shootButton,bool pauseButton,bool crosshair) {
		// A false argument skips that element rather than hiding it, so elements already visible
		// stay visible. No overload touches the radar.
		if (joystick) 
			showJoystick();
        	
		if (shootButton) 
			showShootButton();
		        	
		if (pauseButton)
			showPauseButton();		
			
		if (crosshair) 
			showCrosshair();				
	}
	
	public override void showHUD(bool joystick,bool shootButton,bool pauseButton,bool crosshair, bool ammo) {
		if (joystick) 
			showJoystick();
        	
		if (shootButton) 
			showShootButton();
		        	
		if (pauseButton)
			showPauseButton();		
			
		if (ammo) 
			showAmmoButton();
			
		if (crosshair) 
			showCrosshair();				
	}
	
	public override void showHUD(bool joystick,bool shootButton,bool pauseButton,bool crosshair, bool ammo, bool timer) {
		if (joystick) 
			showJoystick();
        	
		if (shootButton) 
			showShootButton();
		        	
		if (pauseButton)
			showPauseButton();		
			
		if (ammo) 
			showAmmoButton();
			
		if (timer) 
			showTimerButton();
			
		if (crosshair) 
			showCrosshair();				
	}

	/// <summary>
	/// Used by loadCurrentHudStateAndShow to restore every recorded element except the radar. The
	/// crosshair is shown last here, as in the other overloads.
	/// </summary>
	public override void showHUD(bool joystick,bool shootButton,bool pauseButton,bool crosshair, bool ammo, bool timer, bool pickUpWeapon) {
		if (joystick) 
			showJoystick();
        	
		if (shootButton) 
			showShootButton();
		        	
		if (pauseButton)
			showPauseButton();		
			
		if (ammo) 
			showAmmoButton();
			
		if (timer) 
			showTimerButton();

		if (pickUpWeapon) 
			showPickUpWeaponButton();
			
		if (crosshair) 
			showCrosshair();				
	}
	
	/* Hides all HUD elements */
	public override void hideHUD() {
		// Each hide respects the lock, so calling this between save and load hides everything
		// while keeping the recorded flags for restoration.
		hideJoystick();
		hideShootButton();
		hidePauseButton();
		hideAmmoButton();
		hideTimerButton();
		hidePickUpWeaponButton();
		hideCrosshair();
		hideRadar();
	}

	public override void hideJoystick() {
		if (!lockCurrentHudState) {
			joyStickVisible = false;
		}

		levelGUIElements.joyStick.fade(true);		
		// Ends any move in progress with a zero vector, so hiding the joystick mid-drag leaves no
		// movement input running.
		guiBindings.inputController.endMove(Vector2.zero);
	}

	public override void hideShootButton() {	
		if (!lockCurrentHudState) {
			shootButtonVisible = false;
		}

		levelGUIElements.shootButton.Animate(false);
		// Stops the repeat chain and sends a release even if the button was not held, then clears
		// the pressed flag. This way a held shot never outlives its button.
		StopCoroutine("sendShootPressedSignal");
		guiBindings.shootReleased();
		shootButtonPressed = false;
	}

	public override void hidePauseButton() {	
		if (!lockCurrentHudState) {
			pauseButtonVisible = false;
		}

		levelGUIElements.pauseButton.Animate(false);
	}

	public override void hidePickUpWeaponButton() {		
		if (!lockCurrentHudState) {
			pickUpWeaponButtonVisible = false;
		}

		levelGUIElements.pickUpWeaponButton.Animate(false);
	}

	public override void hideTimerButton() {		
		if (!lockCurrentHudState) {
			timerVisible = false;
		}

		levelGUIElements.timer.Animate(false);
	}

	public override void hideAmmoButton() {		
		if (!lockCurrentHudState) {
			ammoVisible = false;
		}

		levelGUIElements.ammo.Animate(false);
	}
	
	public override void hideCrosshair() {	
		if (!lockCurrentHudState) {
			crosshairVisible = false;
		}

		levelGUIElements.crosshair.Animate(false);
	}
	
	public override void hideRadar() {	
		if (!lockCurrentHudState) {
			radarVisible = false;
		}

		levelGUIElements.enemyRadar.Animate(false);
		EnemyRadar.Instance.enableRadar(false);
	}

	// ----------------------------------------------------------------------

	public override void setTimer(float time) {
		levelGUIElements.timerDigits.setTimer(time);
	}

	public override void updateTimer(float time) {		
		// The update variants play the shake once before writing the value, while setTimer and
		// setAmmo change the value without any animation.
		levelGUIElements.timer.playShakeAnimationOnce(shakeAnimation);
		levelGUIElements.timerDigits.setTimer(time);
	}

	// ----------------------------------------------------------------------

	public override void setAmmo(string value) {
		levelGUIElements.ammoLabel.text = value;
	}

	public override void updateAmmo(string value) {		
		levelGUIElements.ammo.playShakeAnimationOnce(shakeAnimation);
		levelGUIElements.ammoLabel.text = value;
	}

	// ----------------------------------------------------------------------

	public override void setCrosshairSize(int size) {
		// Size is clamped to 1..5; for example 0 becomes 1 and 9 becomes 5.
		if (size > CROSSHAIR_SIZE_MAX) {
			size = CROSSHAIR_SIZE_MAX;
		} else if (size < CROSSHAIR_SIZE_MIN) {
			size = CROSSHAIR_SIZE_MIN;
		}

		// With M = 7.5 and size 5, the top sits at (0, 45) and the left and right at (-39.975,
		// -26.25) and (39.975, -26.25). With size 1 they sit at (0, 15), (-13.995, -11.25) and
		// (13.995, -11.25).
		levelGUIElements.TopCrosshairTriangle.transform.localPosition = new Vector3(0, size * CROSSHAIR_POSITION_MULTIPLIER + CROSSHAIR_POSITION_MULTIPLIER, 0);
		levelGUIElements.LeftCrosshairTriangle.transform.localPosition = new Vector3(-0.866f * size * CROSSHAIR_POSITION_MULTIPLIER - CROSSHAIR_POSITION_MULTIPLIER, -size * CROSSHAIR_POSITION_MULTIPLIER / 2 -CROSSHAIR_POSITION_MULTIPLIER, 0);
		levelGUIElements.RightCrosshairTriangle.transform.localPosition = new Vector3(0.866f * size * CROSSHAIR_POSITION_MULTIPLIER + CROSSHAIR_POSITION_MULTIPLIER, -size * CROSSHAIR_POSITION_MULTIPLIER / 2 - CROSSHAIR_POSITION_MULTIPLIER, 0);
	}

	// ----------------------------------------------------------------------
	
	public override void shootPressed() {		
		StaticHelpers.Log (" ------------- SHOOT PRESSED--------");
		// Repeated press events while held are ignored. The first shot fires only after the first
		// ~33 ms wait, not immediately.
		if (!shootButtonPressed) {
			shootButtonPressed = true;
			StartCoroutine("sendShootPressedSignal");	
		}
	 }

	public override void shootReleased() {
		StaticHelpers.Log (" ------------- SHOOT RELEASED--------");

		// A release is forwarded only if a press was active, so a stray release sends nothing to
		// GuiBindings.
		if (shootButtonPressed) {
			guiBindings.shootReleased();
		}

		shootButtonPressed = false;
		// Stopping by name works because the chain is always started by the string name, and it
		// stops every running copy on this behaviour.
		StopCoroutine("sendShootPressedSignal");
	}
	
	public override void pausePressed() {		
		guiBindings.pausePressed();
	}

	public override void pickUpWeaponPressed() {		
		guiBindings.pickUpWeaponPressed();
	}

	public override void popupResumePressed() {
		guiBindings.resumePressed();
	}

	// ----------------------------------------------------------------------

	public override void saveCurrentHudState() {
		// Only sets the lock: the current flags become the snapshot that later show and hide calls
		// cannot alter.
		lockCurrentHudState = true;
	}

	public override void loadCurrentHudStateAndShow() {
		lockCurrentHudState = false;

		// Clears the lock first, so the show calls below record their flags again. Elements
		// recorded as hidden are not hidden here; they keep whatever state they are in.
		showHUD (joyStickVisible, 
		 		 shootButtonVisible, 
		         pauseButtonVisible, 
		         crosshairVisible, 
		         ammoVisible, 
		         timerVisible, 
		         pickUpWeaponButtonVisible);

		// The radar is restored separately because no showHUD overload takes a radar flag.
		if (radarVisible) {
			showRadar();
		}
	}

	// ----------------------------------------------------------------------

	public override void hideShootButtonTutorialArrow() {				
		// The tutorial arrow is toggled directly with NGUITools instead of animated, and it has no
		// visibility flag, so HUD save and restore ignore it.
		NGUITools.SetActive(levelGUIElements.shootButtonTutorialArrow, false);
	}
	
	public override void showShootButtonTutorialArrow() {				
		NGUITools.SetActive(levelGUIElements.shootButtonTutorialArrow, true);
	}

	// ----------------------------------------------------------------------

	public override void updateSensitivityFromPrefs() {
		guiBindings.updateSensitivityFromPrefs();
	}

	// ----------------------------------------------------------------------

	public override PopupDisplayer getPausePopup() {
		return levelGUIPopups.pausePopup;
	}

	public override PopupDisplayer getQuitGameConfirmationPopup() {	
		return levelGUIPopups.quitGameConfirmationPopup;
	}

	public override PopupDisplayer getRestartGameConfirmationPopup() {
		return levelGUIPopups.restartGameConfirmationPopup;
	}

	// ----------------------------------------------------------------------

	public override void setPausePopupObjectives(LevelRequirements.Objective levelObjective) {
		levelGUIElements.popupObjectives.setObjective(levelObjective);
	}

	public override void updatePausePopupObjectives(string objectiveText) {
		levelGUIElements.popupObjectives.updateObjectives(objectiveText);
	}

	public override PopupDisplayer getLevelFinishedPopup() {
		return levelGUIPopups.levelFinishedPopup;
	}

	public override PopupDisplayer getLevelFailedPopup() {
		return levelGUIPopups.levelFailedPopup;
	}

	public override PopupDisplayer getLastLevelFinished (){
		return levelGUIPopups.lastLevelFinishedPopup;
	}

	// ----------------------------------------------------------------------

	public override void hideLoadinPanel() {
		// Only hides the loading panel; nothing in this class shows it.
		loadingPanel.Animate(false);
	}

	// ----------------------------------------------------------------------
	
	public override void setGameFinishedPopupLevelNumber(string levelNumber) {
		// Both titles get the same text; for level "3" this is the localized LEVEL string, " 3 ",
		// the localized COMPLETED string and "!".
		levelGUIPopups.levelFinishedPopupTitle.text = Localization.Get(StringKeys.LEVEL) + " " + 
			levelNumber + " " + 
				Localization.Get(StringKeys.COMPLETED) + "!";

		levelGUIPopups.lastLevelFinishedPopupTitle.text = Localization.Get(StringKeys.LEVEL) + " " + levelNumber + " " + 
			Localization.Get(StringKeys.COMPLETED) + "!";
	}

}
