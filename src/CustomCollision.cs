/*
 * Sends messages to one receiver and to a list of extra receivers when a colliding object passes a
 * layer mask and an optional tag check. `processCustomCollision` holds the dispatch and is public,
 * so it can be fired without a collision. `isActive` gates only the collision path.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomCollision : MonoBehaviour {
	public LayerMask collisionMask;
	public bool tagRequired = false;
	public string tagIfRequired;

	public bool isActive = true;
	
	public GameObject eventReceiver;
	public string methodName;

	public List<EventReceiverData> otherObjectsToCall;
	
	 
	public void OnCollisionEnter(Collision collision) {
		if(!isActive) {
			return;
		}
		int hitLayer = collision.collider.gameObject.layer;
		// A layer is in the mask when its bit is set. For example, layer 8 tests bit value 256.
		if(((1 << hitLayer) & collisionMask.value) != 0) {
			if (!tagRequired || tagIfRequired == collision.collider.tag) {
				processCustomCollision();
			}
		}
	}

	public void processCustomCollision() {
		if(eventReceiver != null) {
			StaticHelpers.SendCustomMessage(eventReceiver, methodName, gameObject);
		}

		if (otherObjectsToCall != null) {
			int otherCount = otherObjectsToCall.Count;
			for (int i = 0; i < otherCount; i++) {
				// Null entries are skipped. Each call hands this `gameObject` to
				// `SendCustomMessage`.
				if (otherObjectsToCall[i] != null) {
					StaticHelpers.SendCustomMessage(otherObjectsToCall[i].receiver, otherObjectsToCall[i].method, gameObject);
				}
			}
		}
	}
}
