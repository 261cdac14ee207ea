/*
 * Destroys this NPC when it collides with something on the player layer, after removing its
 * `NPC_AI` from a parent `NPCController`'s list and playing a death sound. `canDie` gates the
 * kill. The enable methods turn it on immediately, after 0.25 seconds, or only while the body is
 * non-kinematic and no cinematic is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class DieOnCollision : MonoBehaviour {
	public bool canDie = true;
	public LayerMask playerLayer;
	public bool playSound = true;
	public SoundSerialized dieSound;
	public string name;
	// Use this for initialization
	void Start () {
	
	}

	void OnCollisionEnter(Collision collision) {
		int hitLayer = collision.collider.gameObject.layer;
		if(((1 << hitLayer) & playerLayer.value) != 0) {
			catchMouse();
		}
	}
	
	public void catchMouse() {
		if(!canDie) {
			return;
		}
		// Unregistering needs the controller on the direct parent. Without a parent or controller,
		// the object is still destroyed.
		GameObject parent = transform.parent != null ? transform.parent.gameObject : null;
		if(parent != null) {
			NPCController npcController = parent.GetComponent<NPCController>();
			if(npcController != null) {
				npcController.npcs.Remove(gameObject.GetComponent<NPC_AI>());
			}
		}
		
		if(dieSound != null) {
			CharacterSounds.playCustomSound(dieSound, transform.position);
		}
		Destroy(gameObject);
	}
	
	public void enableDeath() {
		canDie = true;
	}
	
	public void enableDeathIfNotCinematic() {
		if(rigidbody.isKinematic) {
			return;
		}
		if(!GameState.Instance.cinematicAcive) {
			canDie = true;
		}
	}
	
	public void enableDeathDelay() {
		Invoke("enableDeath", 0.25f);
	}
	
	public void disableDeath() {
		canDie = false;
	}
}
