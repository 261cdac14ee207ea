/*
 * Defines the base GUI receiver that scene-specific controllers extend. Every virtual handler here
 * only logs an error naming itself, so a call that reaches a method the active subclass did not
 * override shows up in the console instead of failing silently. The popup getters also return null
 * after logging. Three members do real work instead: the two popup-closing methods delegate to the
 * GuiController singleton, and moreGamesPressed opens a link. A subclass makes itself the active
 * receiver by registering with GuiController.Instance.setReceiver, as LevelGUIController does in
 * Start.
 */
using UnityEngine;

public class GuiReceiver : MonoBehaviour, GuiReceiverInterface
{

	public virtual void shootPressed() {
		logError("shootPressed");
	}

	public virtual void shootReleased() {
		logError("shootReleased");
	}

	public virtual void pausePressed() {		
		logError("pausePressed");
	}

	public virtual void pickUpWeaponPressed() {		
		logError("pickUpWeaponPressed");
	}

	public virtual void showJoystick() {
		logError("showJoystick");
	}

	public virtual void showShootButton() {
		logError("showShootButton");
	}

	public virtual void showPauseButton() {
		logError("showPauseButton");
	}

	public virtual void showPickUpWeaponButton() {
		logError("showPickUpWeaponButton");
	}

	public virtual void showTimerButton() {		
		logError("showTimerButton");
	}
	
	public virtual void showAmmoButton() {		
		logError("showAmmoButton");
	}
	
	public virtual void showCrosshair() {		
		logError("showCrosshair");
	}
	
	public virtual void showRadar() {		
		logError("showRadar");
	}
	
	/// <summary>
	/// The four showHUD overloads differ only in how many elements they accept. A subclass must
	/// override each overload it expects to be called, because overriding one does not cover the
	/// others.
	/// </summary>
	public virtual void showHUD(bool joystick,bool shootButton,bool pauseButton,bool crosshair) {
		logError("showHUD");
	}

	public virtual void showHUD(bool joystick,bool shootButton,bool pauseButton,bool crosshair,bool ammo) {
		logError("showHUD");
	}

	public virtual void showHUD(bool joystick,bool shootButton,bool pauseButton,bool crosshair,bool ammo,bool timer) {
		logError("showHUD");
	}

	public virtual void showHUD(bool joystick,bool shootButton,bool pauseButton,bool crosshair, bool ammo, bool timer, bool pickUpWeapon) {			
		logError("showHUD");
	}

	public virtual void hideHUD() {
		logError("hideHUD");
	}

	public virtual void hideJoystick() {
		logError("hideJoystick");
	}

	public virtual void hideShootButton() {		
		logError("hideShootButton");
	}

	public virtual void hidePauseButton() {		
		logError("hidePauseButton");
	}

	public virtual void hidePickUpWeaponButton() {		
		logError("hidePickUpWeaponButton");
	}

	public virtual void hideTimerButton() {		
		logError("hideTimerButton");
	}
	
	public virtual void hideAmmoButton() {		
		logError("hideAmmoButton");
	}
	
	public virtual void hideCrosshair() {		
		logError("hideCrosshair");
	}
	
	public virtual void hideRadar() {		
		logError("hideRadar");
	}

	public virtual void setTimer(float time) {
		logError("setTimer");
	}

	public virtual void updateTimer(float time) {
		logError("updateTimer");
	}

	public virtual void setAmmo(string value) {
		logError("setAmmo");
	}

	public virtual void updateAmmo(string value) {
		logError("updateAmmo");
	}

	public virtual void setCrosshairSize(int size) {
		logError("setCrosshairSize");
	}

	public virtual PopupDisplayer getPausePopup() {
		logError("getPausePopup");
		// Callers get null here unless a subclass returns a real popup, so any caller using the
		// result must null-check it or rely on an override.
		return null;
	}

	public virtual void chooseLevelBackButtonPressed() {
		logError("chooseLevelBackButtonPressed");
	}

	public virtual void mainMenuSettingsPressed() {
		logError("mainMenuSettingsPressed");
	}

	public virtual void mainMenuChooseLevelPressed() {
		logError("mainMenuChooseLevelPressed");
	}

	public virtual void popupResumePressed() {
		logError("popupResumePressed");
	}
	
	/// <summary>
	/// Paired with loadCurrentHudStateAndShow: the default implementations only log, so saving and
	/// restoring HUD state is whatever the subclass defines.
	/// </summary>
	public virtual void saveCurrentHudState() {
		logError("saveCurrentHudState");
	}

	public virtual void loadCurrentHudStateAndShow() {
		logError("loadCurrentHudStateAndShow");
	}

	public virtual void showLevelLockedPopup() {
		logError("showLevelLockedPopup");
	}

	/// <summary>
	/// Unlike the logging defaults, both close methods act through GuiController.Instance, so they
	/// work in any scene where that singleton exists, even if the subclass overrides nothing.
	/// </summary>
	public virtual void closeCurrentPopup() {
		GuiController.Instance.hideCurrentPopup();
	}

	public virtual void closeCurrentConfirmationPopup() {
		GuiController.Instance.hideCurrentConfirmationPopup();
	}

	public virtual PopupDisplayer getLevelLockedPopup() {
		logError("getLevelLockedPopup");
		return null;
	}

	public virtual PopupDisplayer getQuitGameConfirmationPopup() {
		logError("getQuitGameConfirmationPopup");
		return null;
	}

	public virtual PopupDisplayer getRestartGameConfirmationPopup() {
		logError("getRestartGameConfirmationPopup");
		return null;
	}

	public virtual PopupDisplayer getLevelFinishedPopup() {
		logError("getLevelFinishedPopup");
		return null;
	}

	public virtual PopupDisplayer getLevelFailedPopup() {
		logError("getLevelFailedPopup");
		return null;
	}

	public virtual PopupDisplayer getLastLevelFinished() {
		logError("getLastLevelFinished");
		return null;
	}

	public virtual void setPausePopupObjectives(LevelRequirements.Objective levelObjective) {
		logError("updatePausePopupObjectives");
	}

	public virtual void updatePausePopupObjectives(string objectiveText) {
		logError("updatePausePopupObjectives");
	}

	public virtual void hideLoadinPanel() {
		logError("hideLoadinPanel");
	}

	/// <summary>
	/// Not virtual, so every receiver opens the same link from
	/// GlobalURLs.getOtherGamesLinkWithPlatform and subclasses cannot change this behaviour.
	/// </summary>
	public void moreGamesPressed() {
		Application.OpenURL(GlobalURLs.getOtherGamesLinkWithPlatform());
	}

	public virtual void setGameFinishedPopupLevelNumber(string levelNumber) {
		logError("setGameFinishedPopupLevelNumber");
	}

	public virtual void updateSensitivityFromPrefs() {
		logError("updateSensitivityFromPrefs");
	}

	public virtual void showShootButtonTutorialArrow() {
		logError("showShootButtonTutorialArrow");
	}
	
	public virtual void hideShootButtonTutorialArrow() {
		logError("hideShootButtonTutorialArrow");
	}
	
	// -------------------------------------------------
	
	private void logError(string sourceMethod) {
		// Shared by every unimplemented default; sourceMethod is the only thing that tells which
		// call was unhandled, so each caller passes its own name.
		Debug.LogError("GuiReceiver, " + sourceMethod + "(), You Try to use method " +
		               "which is not overriden or not initialized yet!");
	}
}
