/*
 * Keeps the player's life and shield and applies damage to the shield before life. When life
 * reaches zero it reports a failed level once, and later life changes are ignored.
 */
using UnityEngine;

public class PlayerCombatStats : MonoBehaviour, DamageReceiverInterface {
	
	public int startLife=1;
	public int maxLife=1;
	public int currentLife=1;
	
	public int startShield;
	public int maxShield;
	public int currentShield;
	
	public bool removeLifeAfterShieldDefault;
	
	private bool haveDied;

	void Awake() {
		currentLife = startLife;
		currentShield = startShield;
	}

	/// <summary>
	/// Clamps life to the range 0 to maxLife; after death it returns 0 without changing anything.
	/// </summary>
	public int modifyLifeByValue(int value) {
		if(haveDied) {
			return 0;
		}
		currentLife+=value;
		if(currentLife>maxLife) {
			currentLife = maxLife;
		} else if(currentLife<0) {
			currentLife=0;
		}
		if(currentLife==0) {
			haveDied=true;
			LevelProgressController.Instance.levelFailed();
		}
		return currentLife;
	}
	/// <summary>
	/// Returns the value before the clamp at zero. With a shield of 3 and 5 damage it returns -2
	/// and leaves the shield at 0, so life then loses 2 when the flag allows it.
	/// </summary>
	public int modifyShieldByValue(int value) {
		currentShield+=value;
		if(currentShield>maxShield) {
			currentShield = maxShield;
		}
		int temp = currentShield;
		if(currentShield<0) {
			currentShield = 0;
		}
		return temp;
	}
	
	public void receiveDamage(int dmg) {
		receiveDamage(dmg,removeLifeAfterShieldDefault);
	}
	/// <summary>
	/// dmg is the damage, a positive number: it takes the shield first, then life.
	/// </summary>
	public void receiveDamage(int dmg, bool removeLifeIfShieldDestroyed) {
		if(currentShield>0) {
			dmg = modifyShieldByValue(-dmg);
			if(dmg<0) {
				// The negative leftover is the damage the shield could not take.
				if(removeLifeIfShieldDestroyed) {
					modifyLifeByValue(dmg);
				}
			}
		} else if(dmg>0) {
			modifyLifeByValue(-dmg);
		}
	}
}
