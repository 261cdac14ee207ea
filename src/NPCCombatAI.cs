/*
 * Runs an NPC's combat. On Awake it spawns a weapon and parents it to the NPC, then it switches
 * between combat states. While in Shooting, a repeating tryToShoot computes an aim point that
 * leads the target, checks timing and facing angles, and fires. Damage from NPCCombatStats arrives
 * as alertHit or die: alertHit emits a friendly sound, wakes linked turrets and schedules the
 * shield, while die tears down the weapon, turrets, shield and AI. The shield timing fields in
 * ShieldParameters are shared by changeCombatState, alertHit, activateShield and
 * desactivateShield. Animation-driven firing is split across fire, reenableWeapon and
 * reloadCompleted.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCCombatAI : MonoBehaviour {
	public NPCCombatAI.CombatState combatState;
	/// <summary>
	/// Time of the last accepted shot; startShooting back-dates it by a random amount so the first
	/// shot can come sooner.
	/// </summary>
	private float lastShotTime = -1f;
	/// <summary>
	/// Horizontal half-angle in degrees for tryToShoot; a negative value skips the horizontal
	/// check, and the vertical limit uses the larger of this and 60.
	/// </summary>
	public float maxAngleToShoot = 15f;
	
	
	private NPC_AI ai;
	private bool canShoot;
	public NPCCombatStats stats;
	
	public FastSpawnObject weaponFastPrefab;
	public Object weaponPrefab;
	public StuffLeftBehind weaponLeftAfterDeath;
	public Transform weaponParent;
	public EnemyWeapon weapon;
	
	private Transform myTransform;
	
	private SoundSpreadEmitter soundEmitter;
	
	public bool modifyTargetbyLead = true;
	private Vector3 realTargetPosition = Vector3.zero;
	private Vector3 directionToTarget = Vector3.forward;
	/// <summary>
	/// Random scale on the predicted target displacement; the defaults apply between 30% and 100%
	/// of the full lead.
	/// </summary>
	public float minLeadFactor = 0.3f;
	public float maxLeadFactor = 1f;
	/// <summary>
	/// Window in seconds passed to getMovementInTime to measure the target's velocity.
	/// </summary>
	public float timeOfLeadCalculation = 0.15f;
	/// <summary>
	/// alertHit passes this radius squared to the sound emitter.
	/// </summary>
	public float getHitAlertRange = 7f;
	
	/// <summary>
	/// Delay after lastShotTime before the next shot, picked between the stats' min and max time
	/// between shooting and picked again after each shot.
	/// </summary>
	private float timeForNexShot = 1f;
	
	
	public List<TowerController> turrets;
	public bool destroyTurretsWithNPC = true;
	
	
	private RobotDeath robotDeath;
	private bool died;
	
	public ShieldParameters shield;
	
	void Awake(){
		myTransform = transform;
		ai = gameObject.GetComponent<NPC_AI>();
		soundEmitter = gameObject.GetComponent<SoundSpreadEmitter>();
		robotDeath = gameObject.GetComponent<RobotDeath>();
		
		attachWeapon();
		
		registerInTurrets();
		// The shield cannot activate before minTimeToActivate seconds after Awake, and the life at
		// Awake is the baseline alertHit measures lost life against.
		lastShotTime = Time.time;
		
		shield.TimeWhenShieldPossible = Time.time + shield.minTimeToActivate;
		if(shield.shieldEnabled){
			if(shield.shield != null){
				shield.LifeWhenShieldWasActivated = stats.currentLife;
			}
		}
	}
	
	/// <summary>
	/// Each transition first cancels the repeating tryToShoot and disables shooting, so only the
	/// Shooting branch restarts the cycle; entering Shooting again restarts it.
	/// </summary>
	public void changeCombatState(NPCCombatAI.CombatState newState){
		canShoot = false;
		stopShooting();
		combatState = newState;
		switch (newState)
		{
			
			case NPCCombatAI.CombatState.Shooting:
				if(shield.shieldEnabled){
					if(shield.shield != null){
						// Life already lost shortens the wait. Example: minTimeToActivate 5,
						// startlife 100, currentLife 60, timeToActivationDeltaPerLife 0.05 gives 5
						// - 40 * 0.05 = 3 seconds from now.
						shield.TimeWhenShieldPossible = shield.minTimeToActivate + Time.time -
							(stats.startlife - stats.currentLife) * shield.timeToActivationDeltaPerLife;
					}
				}
				canShoot = true;
				if(stats.Stats.overrideShootingAnimation && 
					!stats.Stats.isShootingOnSeparateAnimation){
					// Loops the shooting animation at ai.speed relative to the animation's base
					// speed.
					ai.playAnimation(stats.Stats.shootingAnimation.STATE_ANIMATION_NAME,
						ai.speed / stats.Stats.shootingAnimation.baseSpeed, true, true);
				}
				
				notifyTurretsOfAiVisible();
				
				// With any turret entries in the list, the NPC does not start its own fire cycle
				// here.
				if(turrets == null || turrets.Count < 1){
					startShooting();
				}
				break;
 
			case NPCCombatAI.CombatState.Seeking:
				canShoot = false;
				break;
			case NPCCombatAI.CombatState.Reloading:
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// The died flag makes repeated lethal hits run the teardown once; resetStats clears it.
	/// CancelInvoke also drops any pending activateShield or desactivateShield.
	/// </summary>
	public void die(BulletBase bulletThatKilled){
		if(died){
			return;
		}
		CancelInvoke();
		died = true;
		canShoot = false;
		if(weapon != null){
			weapon.stopShooting();
			weapon.readyToShoot = true;
		}
		if(weaponLeftAfterDeath != null){
			if(Random.value < weaponLeftAfterDeath.leaveWeaponProbability){
				spawnWeapon(weaponLeftAfterDeath);
				// Clearing the plain prefab stops a second drop from this same StuffLeftBehind
				// from instantiating it again; the fast prefab is kept.
				weaponLeftAfterDeath.weaponThrowAwayPrefab = null;
			}
		}
		ai.die(bulletThatKilled);
		
		if(turrets != null && turrets.Count > 0){
			for(int i = 0; i < turrets.Count; i++){
				if(turrets[i] != null){
					turrets[i].die();
				}
			}
		}
		if(shield.shield != null){
			if(shield.shield.IsActive){
				shield.shield.deactivateShield();
			}
		}
		if(robotDeath != null){
			robotDeath.die();
		}
		
	}
	
	public void unspawnWeapon(){
		if(weapon != null){
			weapon.disappearWithAI(myTransform.parent);
		}
	}

	/// <summary>
	/// The fast-spawn prefab wins over the plain prefab; with neither, nothing drops. A missing
	/// dropPosition is written back to wpnLeft as this NPC's transform.
	/// </summary>
	public void spawnWeapon(StuffLeftBehind wpnLeft){
		if(wpnLeft.dropPosition == null){
			wpnLeft.dropPosition = myTransform;
		}
		GameObject weaponObject;
		if(wpnLeft.weaponThorwAwayFastPrefab != null){
			weaponObject = MyFastSpawn.Instance.SpawnObject(wpnLeft.weaponThorwAwayFastPrefab, wpnLeft.dropPosition.position, wpnLeft.dropPosition.rotation).gameObject;
		} else if(wpnLeft.weaponThrowAwayPrefab != null){
			weaponObject = (GameObject)Instantiate(wpnLeft.weaponThrowAwayPrefab, wpnLeft.dropPosition.position, wpnLeft.dropPosition.rotation);
		} else {
			return;
		}
		PlayerWeapon pWpn = weaponObject.GetComponent<PlayerWeapon>();
		if(pWpn != null){
			pWpn.spawn(wpnLeft.ammoToLeave, wpnLeft.timeActiveAfterDrop);
		}
	}
	
	public void setCombatStatsSerial(CombatStatsSerializable newStats){
		stats.setStats(newStats);
	}
	
	public void setDefaultCombatStatsSerial(){
		stats.setDefaultStats();
	}
	
	public void activate(){
		if(ai.targetDetection.targetVisible){
			changeCombatState(NPCCombatAI.CombatState.Shooting);
		} else {
			changeCombatState(NPCCombatAI.CombatState.Seeking);		
		}
	}
	
	public void desactivate(){
		changeCombatState(NPCCombatAI.CombatState.None);
	}	
	
	public void startShooting(){
		// Example: minTimeBetweenShooting 1 and timeBetweenShootingTrials 0.1 back-date
		// lastShotTime by 0 to 0.8 s. invokeTime = lastShotTime + 0.1 - now is then at most 0.1,
		// and a result of zero or less becomes 0.01.
		lastShotTime = Time.time - Random.Range(0f, stats.minTimeBetweenShooting - 0.2f);
		if(weapon != null){
			weapon.readyToShoot = true;
		}
		timeForNexShot = Random.Range(stats.minTimeBetweenShooting, stats.maxTimeBetweenShooting);
		float invokeTime = lastShotTime + stats.timeBetweenShootingTrials - Time.time;
		if(invokeTime <= 0f){
			invokeTime = .01f;
		} else if(invokeTime > stats.timeBetweenShootingTrials){
			invokeTime = stats.timeBetweenShootingTrials;
		}
		InvokeRepeating("tryToShoot", invokeTime, stats.timeBetweenShootingTrials);
	}
	
	public void stopShooting(){
		CancelInvoke("tryToShoot");
	}
	
	/// <summary>
	/// The target position reaches the weapon on every trial, even when timing or angle rules then
	/// block the shot.
	/// </summary>
	public void tryToShoot(){
		if(!canShoot){return;}
		calculateTargetPosition();
		if(weapon != null){
			weapon.updateTargetPosition(realTargetPosition);
		} else {
			return;
		}
		
		if(Time.time < lastShotTime + timeForNexShot){
			return;
		}
		
		directionToTarget = (realTargetPosition - weapon.weaponPosition.position).normalized;
		// angle flattens the direction and so measures yaw only; vAngle uses the full direction
		// and so includes pitch.
		Vector3 directionToTargetMarged = directionToTarget;
		directionToTargetMarged.y = 0f;
		float angle = Vector3.Angle(directionToTargetMarged, myTransform.forward);
		float vAngle = Vector3.Angle(directionToTarget, myTransform.forward);
		// A result of exactly 90 degrees, within 0.1, is counted as 0 and passes the check.
		if(angle > 89.9 && angle < 90.1){
			angle = 0f;
		}
		if(vAngle > 89.9 && vAngle < 90.1){
			vAngle = 0f;
		}
		if(maxAngleToShoot >= 0f){
			if(Mathf.Abs(angle) > maxAngleToShoot){
				return;
			}
		}
		// Example: with maxAngleToShoot 15 the target may still be up to 60 degrees off the
		// forward axis in 3D.
		if(Mathf.Max(maxAngleToShoot, 60f) < vAngle){
			return;
		}
		
		shoot();
		
		timeForNexShot = Random.Range(stats.minTimeBetweenShooting, stats.maxTimeBetweenShooting);
		if(EnemyRadar.Instance != null){
			EnemyRadar.Instance.addEnemyToRadar(myTransform);
		}
	}
	
	/// <summary>
	/// Lead = velocity (step / timeDelta) times flight time (distance / weaponPower) times a random
	/// factor. Example: a target 20 m away moving 4 m/s with weaponPower 40 gives 0.5 s of flight,
	/// 2 m of lead, then 0.6 to 2 m with the default factors.
	/// </summary>
	private void calculateTargetPosition(){
		if(stats.aimForHead){
			realTargetPosition = ai.TargetVisibility.upperTargetPoint.position;
		} else {
			realTargetPosition = ai.TargetVisibility.targetPoint.position;
		}
		if(modifyTargetbyLead && ai.TargetVisibility != null &&
			weapon != null){
			SingleMovement movement = ai.TargetVisibility.getMovementInTime(timeOfLeadCalculation);
			Vector3 speed  = movement.step / movement.timeDelta;
			float timeOfMovement = (realTargetPosition - weapon.weaponPosition.position).magnitude /
				weapon.weaponStats.weaponPower;
			speed *= timeOfMovement;
			speed *= UnityEngine.Random.Range(minLeadFactor, maxLeadFactor);
			realTargetPosition += speed;
		}
	}
	
	public void shoot(){
		if(stats.Stats.isFiringCalledByAnimation && weapon != null){
			weapon.shootingInvokedByAnimation = true;
		} else {
			weapon.shootingInvokedByAnimation = false;
		}
		
		// lastShotTime advances only when the weapon accepts the shot.
		if(weapon.tryToShoot(directionToTarget)){
			if(stats.Stats.isFiringCalledByAnimation
				&& stats.Stats.isShootingOnSeparateAnimation){
				ai.playAnimation(stats.Stats.shootingSeparateAnimation.STATE_ANIMATION_NAME,1f, true, true);
			}
			lastShotTime = Time.time;
			// Without animation-driven firing the weapon is marked ready again at once; otherwise
			// only reenableWeapon does that here.
			if(!stats.Stats.isFiringCalledByAnimation){
				weapon.readyToShoot = true;
			}
		}
	}
	
	public void toggleShootingEnabled(bool isEnabled){
		canShoot = isEnabled;
	}
	
	
	public void reenableWeapon(){
		if(weapon != null && stats.Stats.isFiringCalledByAnimation){
			weapon.readyToShoot = true;
		}
	}
	
	/// <summary>
	/// fire and reloadCompleted act only when firing is animation-driven; reloading refills to
	/// ammoCapacity.
	/// </summary>
	public void fire(){
		if(weapon && stats.Stats.isFiringCalledByAnimation){
			weapon.fire();
		}
	}
	
	public void reloadCompleted(){
		if(weapon && stats.Stats.isFiringCalledByAnimation){
			weapon.currentAmmo = weapon.weaponStats.ammoCapacity;
		}
	}
	
	/// <summary>
	/// Replaces any current weapon: the old one disappears, and the new one sits under weaponParent
	/// with an identity local transform.
	/// </summary>
	public void attachWeapon(){
		if(weapon != null){
			weapon.disappear();
		}
		GameObject weaponObject;
		if(weaponFastPrefab != null){
			weaponObject = MyFastSpawn.Instance.SpawnObject(weaponFastPrefab, myTransform.position,
				myTransform.rotation).gameObject;
		} else if(weaponPrefab != null){
			weaponObject = (GameObject)Instantiate(weaponPrefab);
		} else {
			return;
		}
		Transform weaponTransform  = weaponObject.transform;
		weaponTransform.parent = weaponParent;
		weaponTransform.localRotation = Quaternion.identity;
		weaponTransform.localPosition = Vector3.zero;
		weaponTransform.localScale = Vector3.one;
		// EnemyWeapon is looked up in the children, so the spawned root may be a container.
		EnemyWeapon wpn = weaponObject.GetComponentInChildren<EnemyWeapon>();
		weapon = wpn;
		if(wpn != null){
			wpn.setSoundEmitter(soundEmitter);
		}
		// Weapons that die with the NPC hand their renderer to NPCDeath so the death fade covers
		// them.
		if(weapon != null && weapon.getsDestroyedWithNPC){
			NPCDeath deathController = gameObject.GetComponent<NPCDeath>();
			if(deathController){
				deathController.addRenderer(weapon.renderer);
			}
		}
	}
	
	public void alertHit(){
		StaticHelpers.Log("CombatAi.alertHit");
		if(soundEmitter){
			ai.heardSound(myTransform.position, true);
			soundEmitter.emitSoundFriendly(getHitAlertRange * getHitAlertRange);
		}
		if(shield.shieldEnabled){
			if(shield.shield == null){return;}
			// Triggers once life falls more than lifeLossToActivate below the life at the last
			// activation. It then waits for TimeWhenShieldPossible, shortened by lost life, or
			// activates at once if that time has passed.
			if(!shield.shield.IsActive && stats.currentLife < shield.LifeWhenShieldWasActivated - shield.lifeLossToActivate){
				float distToActTime = shield.TimeWhenShieldPossible - Time.time -
					(stats.startlife - stats.currentLife) * shield.timeToActivationDeltaPerLife;
				if(distToActTime<0){
					activateShield();
				} else {
					Invoke("activateShield", distToActTime);
				}
			}
		}
		if(turrets != null && turrets.Count > 0){
			for(int i = 0; i < turrets.Count; i++){
				if(turrets[i] != null){
					turrets[i].targetFound();
				}
			}
		}
	}
	
	public void activateShield(){
		if(shield.shield == null){return;}
		shield.LifeWhenShieldWasActivated = stats.currentLife;
		shield.shield.activateShield();
		stats.lifeDisplayer.showShield();
		// Duration grows with missing life: a random base time plus (maxLife - currentLife) *
		// extraTimeForLifeLost. The current life becomes the next activation baseline.
		float time = Random.Range(shield.minBaseShieldTime, shield.maxBaseShieldTime) + (stats.maxLife - stats.currentLife) * shield.extraTimeForLifeLost;
		Invoke("desactivateShield", time);
	}
	
	public void desactivateShield(){
		if(shield.shield != null){
			shield.shield.deactivateShield();
			stats.lifeDisplayer.hideShield();
		}
		// The cooldown restarts from deactivation, shortened by lost life as in changeCombatState.
		shield.TimeWhenShieldPossible = shield.minTimeToActivate + Time.time -
			(stats.startlife - stats.currentLife) * shield.timeToActivationDeltaPerLife;
	}
	
	public void registerInTurrets(){
		if(turrets == null || turrets.Count == 0){return;}
		for(int i = 0; i < turrets.Count; i++){
			if(turrets[i] != null){
				turrets[i].setAI(ai);
			}
		}
	}
	
	public void notifyTurretsOfAiVisible(){
		if(turrets == null || turrets.Count == 0){return;}
		for(int i = 0; i < turrets.Count; i++){
			if(turrets[i] != null){
				turrets[i].targetFound(false);
			}
		}
	}

	public void resetStats(){
		// Only life and the death flag are reset; shooting and shield state are left as they are.
		stats.currentLife = stats.startlife;
		died = false;
	}
	
	public enum CombatState{
		None,
		Shooting,
		Seeking,
		Reloading,
		FallingBack
	}
}
