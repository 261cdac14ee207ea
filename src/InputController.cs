/*
 * Routes input from the GUI and keyboard receivers. Movement, camera swipes, jumps, attacks and
 * weapon pickup go to MovementController, while pause, resume, restart, menu and popup actions go
 * to GameflowController. Move, swipe and attack input is also copied to the TutorialSingleton for
 * as long as it exists.
 */
using UnityEngine;

public class InputController : MonoBehaviour {
	
	public MovementController moveController;
	public GameflowController gameflowController;

	/// <summary>
	/// True only if a tutorial existed at Start. The first call that finds the singleton gone
	/// clears it for good, so later calls skip the tutorial check.
	/// </summary>
	private bool sendInputToTutorialSingleton;
	
	void Start() {
		if(TutorialSingleton.Instance!=null) {
			sendInputToTutorialSingleton = true;
		}
	}
	
	public void move(Vector2 moveDirection) {
		moveController.tryToMove(moveDirection);
		if(sendInputToTutorialSingleton) {
			if(TutorialSingleton.Instance!=null) {
				TutorialSingleton.Instance.processMove(moveDirection);
			} else {
				sendInputToTutorialSingleton=false;
			}
		}
	}

	/// <summary>
	/// The end of a move is reported to the tutorial through processMove too, with the direction
	/// given.
	/// </summary>
	public void endMove(Vector2 moveDirection) {
		moveController.endMove(moveDirection);
		if(sendInputToTutorialSingleton) {
			if(TutorialSingleton.Instance!=null) {
				TutorialSingleton.Instance.processMove(moveDirection);
			} else {
				sendInputToTutorialSingleton=false;
			}
		}
	}

	public void jump() {
		moveController.tryToJump();
	}

	public void processSwipe(Vector2 moveDirection) {
		moveController.rotateCamera(moveDirection);
		if(sendInputToTutorialSingleton) {
			if(TutorialSingleton.Instance!=null) {
				TutorialSingleton.Instance.processSwipe(moveDirection);
			} else {
				sendInputToTutorialSingleton=false;
			}
		}
	}

	/// <summary>
	/// The end of a swipe is likewise reported through processSwipe.
	/// </summary>
	public void endSwipeWithValue(Vector2 moveDirection) {
		moveController.endCameraRotation(moveDirection);
		if(sendInputToTutorialSingleton) {
			if(TutorialSingleton.Instance!=null) {
				TutorialSingleton.Instance.processSwipe(moveDirection);
			} else {
				sendInputToTutorialSingleton=false;
			}
		}
	}

	public void doubleJump() {
		moveController.tryToDoubleJump();
	}

	public void attack() {
		moveController.attack();
		if(sendInputToTutorialSingleton) {
			if(TutorialSingleton.Instance!=null) {
				TutorialSingleton.Instance.shootPressed();
			} else {
				sendInputToTutorialSingleton=false;
			}
		}
	}
	
	/// <summary>
	/// Attack release is not forwarded to the tutorial, only the press.
	/// </summary>
	public void attackEnded() {
		moveController.attackFinished();
	}
	
	public void pause() {
		// pauseGame and resumeGame are virtual, so these calls reach the overrides whatever the
		// field's declared type.
		gameflowController.pauseGame();
	}
	public void resume() {
		gameflowController.resumeGame();	
	}
	public void togglePause() {
		gameflowController.togglePause();
	}
	
	public void interactionPressed() {
		gameflowController.toggleInteraction();
	}
	
	public void playRecording() {
		gameflowController.playRecording();
	}
	
	public void restartGame() {
		gameflowController.restartLevel();
	}
	
	public void restartTimeChallenge() {
	}
	
	public void unlockLevel(int gemCost, LevelParams levelToUnlock) {
		
	}
	
	public void FBPressed() {
	}
	public void TWPressed() {
	}
	
	public void exitToMenu() {
		gameflowController.exitToMenu();
	}
	
	public void openShop() {
	}
	
	public void pickUp() {
		moveController.pickUpWeapon();
	}
	
	public void confirmationPopupYesPressed() {
		gameflowController.confirmationPopupYesPressed();
	}
	public void confirmationPopupNoPressed() {
		gameflowController.confirmationPopupNoPressed();	
	}
	
	public void gameFinishedNextLevelPressed() {
		gameflowController.gameFinishedNextLevelPressed();
	}
	
	public void settingsPressed() {
		gameflowController.settingsPressed();
	}
	
	/// <summary>
	/// Both the first-person and third-person cameras reread sensitivity, so the setting applies
	/// whichever camera is active.
	/// </summary>
	public void updateSensitivityFromPrefs() {
		moveController.camController.camera1Person.updateSensitivityFromPrefs();
		moveController.camController.camera3Person.updateSensitivityFromPrefs();
	}
}
