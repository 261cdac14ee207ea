/*
 * Forwards GUI button events, one call each, to the assigned InputController, which sends them on
 * to movement or gameflow. inputController must be assigned before any button fires. Where the
 * names differ: shoot maps to attack and attackEnded, everyplay to playRecording, mainMenu to
 * exitToMenu, restart to restartGame and shop to openShop.
 */
using UnityEngine;

public class GuiBindings : MonoBehaviour {

	public InputController inputController;
	
	
	public void pausePressed() {
		inputController.pause();	
	}
	
	public void shopPressed() {
		inputController.openShop();	
	}
	
	public void interactionPressed() {
		inputController.interactionPressed();
	}
	
	public void pickUpWeaponPressed() {
		inputController.pickUp();
	}
	
	public void shootPressed() {
		inputController.attack();
	}
	
	public void shootReleased() {
		inputController.attackEnded();
	}
	
	public void resumePressed() {
		inputController.resume();
	}
	
	public void restartPressed() {
		inputController.restartGame();
	}
	
	/// <summary>
	/// This ends in GameflowController.playRecording, whose body is empty.
	/// </summary>
	public void everyplayPressed() {
		inputController.playRecording();
	}
	
	public void mainMenuPressed() {
		inputController.exitToMenu();
	}
	
	public void FBPressed() {
		inputController.FBPressed();
	}
	public void TWPressed() {
		inputController.TWPressed();
	}
	
	public void confirmationPopupYesPressed() {
		inputController.confirmationPopupYesPressed();	
	}
	public void confirmationPopupNoPressed() {
		inputController.confirmationPopupNoPressed();	
	}
	
	public void gameFinishedNextLevelPressed() {
		inputController.gameFinishedNextLevelPressed();
	}
	
	public void settingsPressed() {
		inputController.settingsPressed();
	}
	
	public void updateSensitivityFromPrefs() {
		inputController.updateSensitivityFromPrefs();
	}
}
