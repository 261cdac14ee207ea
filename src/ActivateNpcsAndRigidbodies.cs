/*
 * Fans one call out to four inspector-filled lists. proceedChangeAll switches the AI of each
 * listed NPC on or off, then asks each state, rigidbody and animation changer to apply itself,
 * always in that order. Each per-list method skips a null or empty list and any null entry, so
 * gaps left in the inspector are harmless, and each method can also be called on its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivateNpcsAndRigidbodies : MonoBehaviour {

    public List<ActivateNPC> activateNpcs;
    public List<InvokeStateChange> changeStates;
    public List<ChangeRigidbodyProperties> rigidbodyChangers;
	public List<ChangeNPCAnimation> animationChanges;
	/// <summary>
	/// Picks what proceedChangeAll passes to activateAllNPCs: true calls ActivateAI, false calls
	/// DesactivateAI.
	/// </summary>
	public bool activateOrDesactivate = true;

    public void proceedChangeAll() {
        activateAllNPCs(activateOrDesactivate);
        changeAllStates();
        changeAllRigidbodies();
		changeAllAnimations();
    }

    public void activateAllNPCs(bool shouldActivate) {
        if (activateNpcs != null && activateNpcs.Count > 0) {
            // The count is read once before the loop, so entries added to the list during the loop
            // are not visited.
            for (int i = 0, cnt = activateNpcs.Count; i < cnt; i++) {
                if (activateNpcs[i] == null) {
                    continue;
                }

                if (shouldActivate) {
                    activateNpcs[i].ActivateAI();
                }
                else {
                    activateNpcs[i].DesactivateAI();
                }
            }
        }
    }
    
    public void changeAllStates() {
        if (changeStates != null && changeStates.Count > 0) {
            for (int i = 0, cnt = changeStates.Count; i < cnt; i++) {
                if (changeStates[i] != null) {
                    changeStates[i].changeState();
                }
            }
        }
    }

    public void changeAllRigidbodies() {
        if (rigidbodyChangers != null && rigidbodyChangers.Count > 0) {
            for (int i = 0, cnt = rigidbodyChangers.Count; i < cnt; i++) {
                if (rigidbodyChangers[i] != null) {
                    rigidbodyChangers[i].changeRigidbodyProperties();
                }
            }
        }
    }

	public void changeAllAnimations() {
		if (animationChanges != null && animationChanges.Count > 0) {
			for (int i = 0, cnt = animationChanges.Count; i < cnt; i++) {
				if (animationChanges[i] != null) {
					animationChanges[i].changeAnimation();
				}
			}
		}
	}

}
