/*
 * Switches an NPC between active and inactive, either at once or after `delay` seconds. Both the
 * Activate and Desactivate paths end in `actualActivate` or `actualDesactivate`. Each of those
 * calls `toggleColliders`, so the two collider lists always flip in opposite directions.
 * Activation can also move the object to a target point and play a capped sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivateNPC : MonoBehaviour {
	public List<Collider> collidersToDisable;
	public List<Collider> collidersToEnable;
	public NPC_AI aiToActivate;
	public bool playSound;
	public AudioClip clip;
	public bool relocateNPC;
	public Transform placeToRelocate;

	public float delay = 1f;
	public bool delayByDefault = false;

	void Start()	{
		if(aiToActivate == null) {
			aiToActivate = gameObject.GetComponent<NPC_AI>();
		}
		// `Random.value` lies in [0, 1], so this runs between 0.2 and 0.7 seconds after `Start`.
		Invoke("activateCollidersStart", Random.value * 0.5f + 0.2f);
	}

	void activateCollidersStart()	{
		if (collidersToDisable != null && collidersToDisable.Count > 0) {
			foreach (Collider c in collidersToDisable) {
				c.enabled = true;
			}
		}
	}
	
	public void ActivateAI() {
		if(delayByDefault) {
			Invoke("actualActivate", delay);
		}
		else {
			actualActivate();
		}
	}

	public void ActivateAIDelayed() {
		Invoke("actualActivate", delay);
	}
	
	/// <summary>
	/// Relocation comes before the AI null check, so the object still moves when no `NPC_AI` was
	/// found.
	/// </summary>
	public void actualActivate() {
		if(relocateNPC && placeToRelocate!= null) {
			transform.position = placeToRelocate.position;
		}
		if(aiToActivate == null) {
			return;
		}
		toggleColliders(true);
		
		aiToActivate.enabled = true;
		if(playSound) {
			SoundManager.PlayCappedSFX(clip, GAMESounds.CAPPED_ID, SoundManager.Instance.volumeSFX, SoundManager.Instance.pitchSFX, transform.position);
		}
		
	}
	public void actualDesactivate() {
		if(aiToActivate == null) {
			return;
		}
		aiToActivate.enabled = false;
		toggleColliders(false);
	}
	public void DesactivateAIDelayed() {
		Invoke("actualDesactivate", delay);
	}
	
	public void DesactivateAI() {
		if(delayByDefault == true) {
			Invoke("actualDesactivate", delay);
		}
		else {
			actualDesactivate();
		}
	}
	
	/// <summary>
	/// With `isAIOn` true, `collidersToEnable` are enabled and `collidersToDisable` are disabled,
	/// and the rigidbody becomes non-kinematic so physics moves it. With false, all three are
	/// reversed. Null list entries are skipped.
	/// </summary>
	public void toggleColliders(bool isAIOn)
	{
		if(collidersToEnable != null && collidersToEnable.Count > 0) {
			foreach(Collider c in collidersToEnable) {
				if(c != null) {
					c.enabled = isAIOn;
				}
			}
		}
		
		if(collidersToDisable != null && collidersToDisable.Count > 0) {
			foreach(Collider c in collidersToDisable) {
				if(c != null) {
					c.enabled = !isAIOn;
				}
			}
		}
		if(rigidbody != null) {
			rigidbody.isKinematic = !isAIOn;
		}
	}
}
