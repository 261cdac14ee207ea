/*
 * Overwrites the stat block of one AI state on an `NPC_AI` with values from a serialized set. It
 * can then switch the AI into a chosen state and fire a linked `InvokeStateChange`. `Start` falls
 * back to the `NPC_AI` on the same object.
 */
using UnityEngine;

public class ChangeStateParams : MonoBehaviour {
	public NPC_AI aiToChange;
	
	public NPC_AI.AiState stateToModify;
	public StateStatsSerializable newStateParams;
	
	public bool switchStateAfter = true;
	public NPC_AI.AiState stateToSwitchTo;
	
	public InvokeStateChange stateChangeActual;
	public bool isFacing;
	public bool checkEnabled;

	void Start() {
		if(aiToChange == null) {
			aiToChange = gameObject.GetComponent<NPC_AI>();
		}
	}
	
	public void changeStateParams() {
		// Only the `Normal` state is copied. Any other `stateToModify` leaves the stats untouched
		// but still runs the switch and the linked change below. `isFacingPlayer` comes from this
		// component's `isFacing`, not from `newStateParams`.
		switch(stateToModify) {
			case NPC_AI.AiState.Normal:
				aiToChange.normalStats.audio = newStateParams.audio;
				aiToChange.normalStats.useAlternateAnimation = newStateParams.useAlternateAnimation;
				aiToChange.normalStats.animationData = newStateParams.animationData;
				
				aiToChange.normalStats.isFacingPlayer = isFacing;
				aiToChange.normalStats.isKinematicDefault = newStateParams.isKinematicDefault;
				
				aiToChange.normalStats.speed = newStateParams.speed;
				aiToChange.normalStats.turnSpeed = newStateParams.turnSpeed;
				break;
			default:
				break;
		}
		if(switchStateAfter) {
			aiToChange.changeState(stateToSwitchTo);
		}
		
		if(stateChangeActual != null) {
			stateChangeActual.changeState();
		}
	}
}
