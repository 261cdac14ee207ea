/*
 * Keeps one game-state component reachable through Instance, which on first use takes the
 * component from the GameObject named GameState, adding it if missing, or creates that object.
 * StartState clears the inherited gameplay flags, and SetPlayerTransform stores the player
 * transform that PlayerTransform returns.
 */
using UnityEngine;

public class GameState : GameStateBase {
	
	private static GameState instance;
	
	public static GameState Instance {
		get {
			if(instance == null) {
				GameObject go = GameObject.Find("GameState");
				if(go != null) {
					GameState gs = go.GetComponent<GameState>();
					if(gs != null) {
						instance = gs;
					} else {
						instance = go.AddComponent<GameState>();
					}
				} else {
					go = new GameObject("GameState");
					instance = go.AddComponent<GameState>();
				}
			}
			
			return instance;
		}
	}
	
	public void StartState(bool isTimeChallenge) {
		activeMainGameplay = false;
		initializedScene = false;
		cinematicAcive = false;
		pausedGame = false;
	}
	
	private Transform		playerTransform;
	public Transform PlayerTransform {
		get { return playerTransform; }
	}
	public void SetPlayerTransform(Transform tf) {
		playerTransform		= tf;
	}
	
	public bool	gameFinished	= false;
}
