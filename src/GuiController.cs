/*
 * Every HUD call is forwarded to the receiver given through setReceiver, with no null check, so a
 * call made before one is set throws a NullReferenceException. Popups are queued with the
 * PopupController rather than shown at once. The two level-finished popups first get the active
 * level's number.
 */
using UnityEngine;

/// <summary>
/// The scene's hub between the game and its GUI: HUD calls go to the registered receiver, popups to the
/// PopupController, labels to the LabelController, and the fade to the fade panel.
/// </summary>
public class GuiController : MonoBehaviour {
	/// <summary>
	/// Set by Awake or by the first Instance read, whichever comes first.
	/// </summary>
	private static GuiController instance;

	public static GuiController Instance {
		get {
			// FindObjectOfType searches the loaded scenes, so while no GuiController exists each
			// read repeats the search and returns null.
			if(instance == null) {
				instance = FindObjectOfType<GuiController>();
			}
			return instance;
		}
	}

	public PopupController popupController;
	public LabelController labelController;
	public PanelAnimationInfo fadePanel;

	private GuiReceiver receiver;

	void Awake() {
		// Awake overwrites any instance found earlier, so later reads skip the search.
		instance = this;
	}

	public void setReceiver(GuiReceiver guiReceiver) {
		// Replaces any earlier receiver; nothing in this class clears it.
		receiver = guiReceiver;
	}

	public GuiReceiver GuiReceiver {
		get { return receiver; }
	}

	public void hideHUD() { receiver.hideHUD(); }
	public void showHUD(bool joystick, bool shootButton, bool pauseButton, bool crosshair, bool ammo, bool timer) {
		receiver.showHUD(joystick, shootButton, pauseButton, crosshair, ammo, timer);
	}
	public void showJoystick() { receiver.showJoystick(); }
	public void hideJoystick() { receiver.hideJoystick(); }
	public void showShootButton() { receiver.showShootButton(); }
	public void hideShootButton() { receiver.hideShootButton(); }
	public void showCrosshair() { receiver.showCrosshair(); }
	public void hideCrosshair() { receiver.hideCrosshair(); }
	public void showTimerButton() { receiver.showTimerButton(); }
	public void hideTimerButton() { receiver.hideTimerButton(); }
	public void showShootButtonTutorialArrow() { receiver.showShootButtonTutorialArrow(); }
	public void hideShootButtonTutorialArrow() { receiver.hideShootButtonTutorialArrow(); }
	public void setTimer(float seconds) { receiver.setTimer(seconds); }
	public void setPausePopupObjectives(LevelRequirements.Objective objective) { receiver.setPausePopupObjectives(objective); }
	public void updatePausePopupObjectives(string text) { receiver.updatePausePopupObjectives(text); }
	/// <summary>
	/// Forwards to the receiver's hideLoadinPanel, spelled as it stands.
	/// </summary>
	public void hideLoadingPanel() { receiver.hideLoadinPanel(); }

	public void saveCurrentHUDStateAndHide() {
		// Saving before hiding stores the visible state; in the other order the saved state would
		// be the hidden one.
		receiver.saveCurrentHudState();
		receiver.hideHUD();
	}

	public void loadCurrentHUDStateAndshow() {
		receiver.loadCurrentHudStateAndShow();
	}

	public void showPausePopup() { popupController.addPopupToQueue(receiver.getPausePopup()); }
	/// <summary>
	/// Settings and rate-us popups come from the popup controller's global set, so they do not
	/// depend on the receiver.
	/// </summary>
	public void showSettingsPopup() { popupController.addPopupToQueue(popupController.globalPopup.settingsPopup); }
	public void showRateUsPopup() { popupController.addPopupToQueue(popupController.globalPopup.rateUsPopup); }
	public void showGameFailedPopup() { popupController.addPopupToQueue(receiver.getLevelFailedPopup()); }
	public void showRestartGameConfirmationPopup() { popupController.addPopupToQueue(receiver.getRestartGameConfirmationPopup()); }
	public void showQuitGameConfirmationPopup() { popupController.addPopupToQueue(receiver.getQuitGameConfirmationPopup()); }

	public void showGameWonPopup() {
		// The number is set before queueing, so the popup already carries it when it is displayed.
		receiver.setGameFinishedPopupLevelNumber(activeLevelNumber());
		popupController.addPopupToQueue(receiver.getLevelFinishedPopup());
	}

	public void showLastLevelFinishedPopup() {
		receiver.setGameFinishedPopupLevelNumber(activeLevelNumber());
		popupController.addPopupToQueue(receiver.getLastLevelFinished());
	}

	private string activeLevelNumber() {
		LevelData data = Levels.Instance.getActiveLevelData();
		// For example, level number 3 gives "3"; without active level data the popup gets an empty
		// string.
		return data != null ? data.levelParams.number.ToString() : "";
	}

	public void hideCurrentPopup() { popupController.hideCurrentPopup(); }
	public void hideCurrentConfirmationPopup() { popupController.hideConfirmationPopup(); }
	public void confirmationPopupYesPressed() { popupController.confirmationPopupYesPressed(); }

	/// <summary>
	/// No is answered by closing the confirmation, since no popup sets a No callback.
	/// </summary>
	public void confirmationPopupNoPressed() {
		popupController.confirmationPopupNoPressed();
		// The No callback runs first, then the confirmation is closed.
		popupController.hideConfirmationPopup();
	}

	public void showFadeIn() {
		// With no fade panel the fade calls do nothing; Animate(true) fades in and Animate(false)
		// fades out.
		if(fadePanel != null) {
			fadePanel.Animate(true);
		}
	}

	public void showFadeOut() {
		if(fadePanel != null) {
			fadePanel.Animate(false);
		}
	}

	public void showLabel(string text, int fontSize, Color color, float displayTime, bool killCurrentLabel,
	                      LabelController.LabelAnchors anchor = LabelController.LabelAnchors.Center,
	                      int priority = LabelController.LOW_PRIORITY, bool useAlphaTween = true, bool useScaleTween = false,
	                      bool usePositionTween = false, bool useShake = false, float animationTime = 0.3f) {
		// Reorders the arguments into LabelData's order, with killCurrentLabel and animationTime
		// last.
		labelController.showLabel(new LabelData(text, color, anchor, fontSize, priority, displayTime,
		                                        useAlphaTween, useScaleTween, usePositionTween, useShake, killCurrentLabel, animationTime));
	}
}
