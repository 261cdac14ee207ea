/*
 * Sets a tower's shooting parameters so that an unarmed target both can be attacked and triggers
 * an attack.
 */
using UnityEngine;

public class IntroChickenController : MonoBehaviour {
	public TowerController towerController;
	
	public void enableShooting() {
		towerController.shootingParameters.attackUnarmedTarget = true;
		towerController.shootingParameters.unarmedTargetTriggersAttack = true;
	}
}
