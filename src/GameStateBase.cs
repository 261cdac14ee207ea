/*
 * Holds four shared game flags (paused, main gameplay, scene initialized, cinematic) and a
 * StartState that logs a warning, then clears every flag.
 */
using UnityEngine;

public class GameStateBase : MonoBehaviour {
	
	//base state
	public bool pausedGame;
	public bool activeMainGameplay;
	public bool initializedScene;
	public bool cinematicAcive;
	
	
	public void StartState() {
		Debug.LogWarning("GameStateBase: using base class StartState - yu should write it in GameState to customize game start behaviour");
		activeMainGameplay=false;
		initializedScene=false;
		cinematicAcive=false;
		pausedGame=false;
	}
	
	
	
}
