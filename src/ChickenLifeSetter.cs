/*
 * Holds chicken life and the shield-activation loss as clamped statics, and on Awake copies them
 * into the NPCCombatAI shield and NPCCombatStats on the same GameObject.
 */
using UnityEngine;

public class ChickenLifeSetter : MonoBehaviour 
{
	const int maxLife = 600;
	const int minLife = 60;

	public static int chickenLife = 250;
	public static int lifeLossToActivate = 20;
	const int minlifeLossToActivate = 10;

	// Use this for initialization
	void Awake () {
		// Reassigning through the setters clamps anything written straight into the public fields,
		// for example a chickenLife of 1000 becomes 600.
		ChickenLife = chickenLife;
		LifeLossToActivate = lifeLossToActivate;
		
		// Both components must be on this GameObject, since their fields are set without null
		// checks.
		NPCCombatAI combatAi = gameObject.GetComponent<NPCCombatAI>();
		combatAi.shield.lifeLossToActivate = lifeLossToActivate;
		combatAi.shield.lifeWhenShieldWasActivated = chickenLife;
		
		NPCCombatStats combat = gameObject.GetComponent<NPCCombatStats>();
		combat.startlife = chickenLife;
		combat.currentLife = chickenLife;
		combat.maxLife = chickenLife;
	}
	

	public static int ChickenLife {
		get {
			return chickenLife;
		}
		set {
			// Keeps the life within 60 to 600, for example 30 becomes 60.
			if(value > maxLife)
			{
				chickenLife = maxLife;
			}
			else if (value < minLife)
			{
				chickenLife = minLife;
			}
			else
			{
				chickenLife = value;	
			}

		}
	}

	public static int LifeLossToActivate {
		get {
			return lifeLossToActivate;
		}
		set {
			// Only a lower bound applies, so any value below 10 becomes 10.
			if(value < minlifeLossToActivate)
			{
				lifeLossToActivate = minlifeLossToActivate;	
			}
			else
			{
				lifeLossToActivate = value;	
			}
			
		}
	}


}
