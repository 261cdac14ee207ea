/*
 * Destroys an NPC's object and unregisters it from an `NPCController` when one is set. The NPC is
 * either the preset `NPC_AI` or the `NPC_AI` on whatever last fired this object's `CustomTrigger`.
 */
using UnityEngine;

public class CustomDisappear : MonoBehaviour {
	public NPC_AI objectToRemove;
	public NPCController npcController;
	
	private CustomTrigger triggerThatCalled;
	
	void Start() {
		triggerThatCalled = gameObject.GetComponent<CustomTrigger>();
	}
	
	public void removeNPC() {
		if(objectToRemove != null) {
			if(npcController != null) {
				npcController.removeNPC(objectToRemove);
			}
			Destroy(objectToRemove.gameObject);
		}
		else if(triggerThatCalled != null && triggerThatCalled.ObjectThatTriggered != null) {
			// Once an AI is found, the recursive call takes the first branch and removes it.
			objectToRemove = triggerThatCalled.ObjectThatTriggered.GetComponent<NPC_AI>();
			if(objectToRemove != null) {
				removeNPC();
			}
		}
	}
}
