/*
 * Base for the gameflow controller whose members only log a warning that the derived class should
 * provide them. Only pauseGame and resumeGame are virtual, so togglePause here reaches the derived
 * overrides. Every other member runs this warning version whenever it is called through a
 * base-typed reference or is not redeclared. GameflowController redeclares some of these members
 * and not others, such as endTimeChallenge and toggleInteraction, which therefore resolve to this
 * class.
 */
using UnityEngine;

public class GameflowControllersBase : MonoBehaviour {

	/// <summary>
	/// GameflowController declares its own Start, which Unity calls for that component instead of
	/// this one.
	/// </summary>
	void Start() {
		Debug.LogWarning("GamefloController.Start() function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should initialize proper GameState and invoke start of the game");
	}
	
	/// <summary>
	/// These members, but for pauseGame and resumeGame, are not virtual, so a call through a base
	/// reference runs this version, not the derived one.
	/// </summary>
	public void setPlayerObject(GameObject go) { 
		Debug.LogWarning("GameflowController.setPlayerObject function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should set active player's object components in proper controllers");
	}
	
	public void startTimer() {
		Debug.LogWarning("GameflowController. startTimer() function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should start countdown");
	}
	
	/// <summary>
	/// The derived controller has its own countTime, which is the one scheduled by name from its
	/// startTimer.
	/// </summary>
	void countTime() {
		Debug.LogWarning("GameflowController. countTime() function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should count time down to make time challenges work");
	}
	
	/// <summary>
	/// Formats as minutes:seconds without hundredths; 75.6 gives "01:15". The derived version adds
	/// hundredths.
	/// </summary>
	static string formatTime(float time) {
		int minutes = ((int)time)/60;
		time = time%60;
		int intTime = (int)time;
		string formated = minutes.ToString("00")+":"+intTime.ToString("00");
		return formated;	
	}
	
	public  void TimeOver() {
		Debug.LogWarning("GameflowController. TimeOver() function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should process the end of time challenge");
	}
	
	/// <summary>
	/// GameflowController.TimeOver reaches this method, so the end of its count-down logs this
	/// warning.
	/// </summary>
	public  void endTimeChallenge() {
		Debug.LogWarning("GameflowController. endTimeChallenge() function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should process completion of time challenge to make timeChallengesWork");
	}
	
	/// <summary>
	/// It calls the derived controller's pauseGame and resumeGame where it writes them.
	/// </summary>
	public void togglePause() {
		if(GameState.Instance.pausedGame) {
			resumeGame();
		} else {
			pauseGame();
		}
	}
	
	/// <summary>
	/// Virtual, so calls through either type land in GameflowController's pause logic.
	/// </summary>
	public virtual void pauseGame() {
		Debug.LogWarning("GameflowController.pauseGame() function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should pause the game and change GameState");
	}
	
	/// <summary>
	/// Logs, then returns false.
	/// </summary>
	bool pauseTime() {
		Debug.LogWarning("GameflowController. pauseTime() function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should pause the time and save stats");
		return false;
	}
	
	void hideHud() {
		Debug.LogWarning("GameflowController.hideHud() function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should hide hud");
	}
	
	public virtual void resumeGame() {
		Debug.LogWarning("GameflowController. resumeGame() function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should resume game, restore time and show proper hud or other GUI stuff");
	}
	
	/// <summary>
	/// The time argument is not used here; invokeGameStart ignores its argument the same way.
	/// </summary>
	public void invokeInitializationSaved( float timeToInitialize) {
		Debug.LogWarning("GameflowController.invokeInitializationSaved() function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should invoke scene initialization that changes GameState");
	}
	
	public void invokeGameStart( float timeToStartGame) {
		Debug.LogWarning("GameflowController. invokeGameStart() function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should invoke game start after specified time");
	}
	
	public  void actualGameStart() {
		Debug.LogWarning("GameflowController. actualGameStart function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should start the game");
	}
	
	void actualSceneInitialized() {
		Debug.LogWarning("GameflowController. actualSceneInitialized function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should save that the scene has been initialized and allowed movement");
	}
	
	public void timeChallengeActivatorEntered() {
		Debug.LogWarning("GameflowController. timeChallengeActivatorEntered function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should process what happend when player enters time challenge trigger");
	}
	
	public  void startTimeChallengeCount() {
		Debug.LogWarning("GameflowController.startTimeChallengeCount function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should start time challenge timer");
	}

	public  void reactivateTimeChallengeActivator(float timeToActivate) {
		Debug.LogWarning("GameflowController.reactivateTimeChallengeActivator() function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should be created to make time challenge work");
	}
	
	public  void reactivateTC() {
		Debug.LogWarning("GameflowController.reactivateTC() function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should reactivate time cahllenge object on the scene");
	}
	
	public  void startTimeChallenge() {
		Debug.LogWarning("GameflowController.startTimeChallenge() function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should startTimeChallenge");
	}
	
	void sendEmptyStringsAfterCountdown() {
		Debug.LogWarning("GameflowController.sendEmptyStringsAfterCountdown() function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should sent empty string after countdown to hide label");
	}
	
	/// <summary>
	/// InputController.interactionPressed calls this through its GameflowController field; since
	/// that class does not declare toggleInteraction, this warning is what runs.
	/// </summary>
	public void toggleInteraction() {
		Debug.LogWarning("GameflowController. toggleInteraction function not set, using parent method which does nothing."+
			"To make this method work create it in GameFlowController. It should be used to activate and desactivate interaction");
	}
}
