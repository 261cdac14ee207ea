/*
 * Turns a character's physics contacts into movement state: ground contacts are counted so
 * MoveState.IsGrounded stays true while any ground collider touches, other collisions stamp a time
 * and may end a jump, and trigger volumes on collectible layers offer PlayerWeapon pickups to the
 * MovementController.
 */
using UnityEngine;

public class CollisionHandler : MonoBehaviour {
	
	private CharacterStats charStats;
	public MovementController moveController;
	public LayerMask groundMask = 0;
	public LayerMask climbMask = 0;
	
	public LayerMask collectibleLayers;
	
	public float stillCollisionCheckTime = 0.1f;
	public float stillCollisionMinTime = 0.2f; 
	
	/// <summary>
	/// Number of ground colliders currently touching; raised in OnCollisionEnter and lowered in
	/// OnCollisionExit.
	/// </summary>
	private int groundContacts;
	
	void Awake() {
		charStats = gameObject.GetComponent<CharacterStats>();
	}
	
	public CharacterStats CharStats {
			get{ return charStats;}
	}
	
	void OnCollisionEnter (Collision collision) {
		
		int layer = collision.collider.gameObject.layer;
		
		// Layer test: bit 1<<layer must be set in the mask, e.g. layer 8 passes when the mask has
		// bit 256 set.
		if ( (1 << layer & groundMask.value) != 0) {
			groundContacts++;
			MoveState.Instance.IsGrounded = true;
			moveController.tryToEndJump();
		} else {
			MoveState.Instance.lastJumpCollisionTime = Time.time;
			moveController.tryToCheckEndJump();
		}
	}
	
	void OnTriggerEnter (Collider collider) {
		int layer = collider.gameObject.layer;
		if ( (1 << layer & collectibleLayers) != 0) {
			PlayerWeapon pw = collider.GetComponent<PlayerWeapon>();
			if (pw != null && pw.readyToPickUp) moveController.enableWeaponToPickup(pw);
		}
	}
	
	void OnTriggerExit (Collider collider) {
		int layer = collider.gameObject.layer;
		if ( (1 << layer & collectibleLayers) != 0) {
			PlayerWeapon pw = collider.GetComponent<PlayerWeapon>();
			if (pw != null && pw.readyToPickUp) moveController.disableWeaponToPickup(pw);
		}
	}
	
	void OnCollisionExit (Collision collision) {
		// Grounded is cleared when the last ground collider still touching is left.
		int layer = collision.gameObject.layer;
		
		if ( (1 << layer & groundMask.value) != 0) {
			groundContacts--;
			if (groundContacts == 0) {
				MoveState.Instance.IsGrounded = false;
			}
		}
	}
}
