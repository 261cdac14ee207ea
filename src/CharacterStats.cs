/*
 * Per-character settings read when a character is wired up; Awake makes followTransform default to
 * the character's own transform when unset.
 */
using UnityEngine;

public class CharacterStats : MonoBehaviour {
	
	public WalkingStats walkStats;
	public AttackStats attackStats;
	public float lookatHeight = 0.20f;
	
	public float cameraDistance;
	
	public Transform followTransform;
	
	public Renderer characterRenderer;
	
	public PlayerCombatStats combatStats;
	
	void Awake() {
		
		if (followTransform == null) {
			followTransform = transform;
		}
		
	}
	
}
