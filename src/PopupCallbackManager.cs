/*
 * Supplies static popup callbacks that take an object array: one starts the time-challenge count
 * on a GameflowController passed as the single argument, and the others stop and save level time
 * before loading the main menu or reloading the active level.
 */
using UnityEngine;

public class PopupCallbackManager : MonoBehaviour {
	public delegate void popupCallbackMethod(params object[] args);
	
	public GameflowController gameflowController;
	private void Start() {
		if(gameflowController == null) {
			gameflowController = gameObject.GetComponent<GameflowController>();
		}
	}
	
	public static void startTimeChallenge(object[] args) {
		if(args != null && args.Length == 1) {
			GameflowController GC = args[0] as GameflowController;
			GC.startTimeChallengeCount();
		}
	}
	
	public static void quitToMainMenuConfirmationYesPressed(object[] args) {
		LevelStatsManager.Instance.stopCountingTimeAndSave();
		Application.LoadLevel(SceneManager.mainMenu);
	}
	
	public static void restartGameConfirmationYesPressed(object[] args) {
		LevelStatsManager.Instance.stopCountingTimeAndSave();
		Levels.Instance.loadLevel(Levels.Instance.getActiveLevel(), true);
	}
}
