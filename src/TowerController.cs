/*
 * Drives a two-axis turret through a small state machine. Update turns a yaw transform
 * (horizontalTransform) and a pitch transform (verticalTransform) each frame according to
 * currentState. Timed calls scheduled with Invoke and InvokeRepeating check visibility through
 * Eyes, choose random scan directions and attempt shots. changeState cancels every pending invoke
 * before scheduling the ones the new state needs, so those timers belong to the state. Activation
 * can pass through a Silo that calls siloOpened or siloClosed back, and damage, sounds and
 * visibility changes push the turret into Aiming.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections.Generic;


public class TowerController : MonoBehaviour, DamageReceiverInterface {	

	/// <summary>
	/// In Update, Seaking sweeps to random directions, Aiming tracks the target, Still lowers the
	/// pitch to a rest angle, and Inactive and Destroyed do nothing.
	/// </summary>
	public enum State {Seaking, Still, Inactive, Destroyed, Aiming}	
	
	[System.Serializable]
	public class RotationParameters {
						
		/// <summary>
		/// Limits are in degrees. The X pair bounds the yaw transform's local y angle and the Y
		/// pair bounds the pitch transform's local x angle.
		/// </summary>
		public float maxYrotation = 90;
		public float minYrotation = -15;
		public float maxXrotation = 180;
		public float minXrotation = -180;
		
		/// <summary>
		/// Degrees per second, multiplied by Time.deltaTime each frame; speed 60 at 50 fps allows
		/// 1.2 degrees per frame.
		/// </summary>
		public float rotationYspeed = 1;
		public float rotationXspeed = 1;
	}
	
	[System.Serializable]
	public class SoundParameters {		
		
		/// <summary>
		/// One looping sound covers rotation on both axes; see toggleAudio.
		/// </summary>
		public SoundSerialized rotationXSound;	
		public AudioSource rotationAudioSourceX;
		
		public AudioSource explosionAudioSource;		
		public SoundSerialized destructionSound;
		
		/// <summary>
		/// Remaining per-frame angle difference, in degrees, above which an axis counts as moving.
		/// This drives the loop sound and Seaking's arrival check.
		/// </summary>
		public float minDiffToPlaySound = 0.001f;
		
	}
	
	[System.Serializable]
	public class ShootingParameters {
		/// <summary>
		/// When this is false, tryToShoot returns unless the target is armed at that moment.
		/// </summary>
		public bool attackUnarmedTarget = true;
		public float shootingRange;
		/// <summary>
		/// When this is false, tryToShoot also needs wasTargetArmed, which stays true after one
		/// armed sighting until setTarget runs again.
		/// </summary>
		public bool unarmedTargetTriggersAttack;
		public bool stopShootingIfNotVisible;		
		
		/// <summary>
		/// After any weapon fires, the next shot waits a random time in this range.
		/// </summary>
		public float minTimeBetweenShots = 2;
		public float maxTimeBetweenShots = 3;
		
		/// <summary>
		/// Largest angle, in degrees, between the pitch transform's forward and the aim point that
		/// still allows a shot; a negative value disables the check.
		/// </summary>
		public float minAngleToShoot = 15;
		
		/// <summary>
		/// Period of the repeating tryToShoot call while Aiming.
		/// </summary>
		public float shotAttemptTime = 0.1f;
		
		/// <summary>
		/// With stopShootingIfNotVisible, shooting continues for this many seconds after the last
		/// sighting.
		/// </summary>
		public float stopShootingTime = 2f;		
		
		/// <summary>
		/// Leaving this as Aiming means losing the target never changes state. Otherwise targetLost
		/// switches at once when the delay is 0, or after the delay.
		/// </summary>
		public TowerController.State stateToChangeAfterLost = TowerController.State.Aiming;
		public float timeToChangeStateAfterLost = 10f;
		
	}
	
	[System.Serializable]
	public class SeakingParameters {
		
		/// <summary>
		/// A scan direction is kept at least minTimeWhenSeaking after it is chosen, and a new one
		/// is picked after maxTimeWhenSeaking in any case. The visibility check runs every
		/// seakingVisibilityTime while scanning or after a loss, and every aimingVisibilityTime
		/// while the target is seen.
		/// </summary>
		public float minTimeWhenSeaking = 3f;
		public float maxTimeWhenSeaking = 5f;
		public float seakingVisibilityTime = 0.1f;
		
		public float aimingVisibilityTime = 1f;
		
	}
	
	[System.Serializable]
	public class WeaponSpawnPoint {
		/// <summary>
		/// attachWeapon casts the instantiated prefab to GameObject and reads its EnemyWeapon.
		/// </summary>
		public Object weaponPrefab;
		public Transform weaponParent;
		/// <summary>
		/// When several spawn points are marked main, the last one attached becomes towerWeapon.
		/// </summary>
		public bool isMain = true;		
	}
	
	[System.Serializable]
	public class StillStateParameters {
		/// <summary>
		/// With moveToRotationOnStill, desactivate first lowers the pitch to stillDirectionY, and
		/// deactivation happens only when that angle is reached.
		/// </summary>
		public bool moveToRotationOnStill = false;
		public float stillDirectionY = -80;
		public bool desactivateOnStillReached = true;
	}
		
	/// <summary>
	/// Start enters this state through changeState only when isActive is set.
	/// </summary>
	public State currentState = State.Inactive;
	private float activationTime = 3;
	
	public bool isActive = false;
	
	public RotationParameters rotationParameters;	
	public Transform target;
	public Eyes eyes;
	
	private Vector3 desiredDirection;
	public SoundParameters soundParameters;
	public ShootingParameters shootingParameters;
	
	
	/// <summary>
	/// Latched by checkIfTargetIsArmed and cleared by setTarget.
	/// </summary>
	private bool wasTargetArmed = false;
	
	public SeakingParameters seakingParameters;	
	
	/// <summary>
	/// True while a scan direction is being approached; targetReachedWhenSeaking acts once per
	/// direction.
	/// </summary>
	private bool isFollowingTarget = true;
	private float lastChangeTargetTime = -1f;
	private float lastSeenTime = -1f;
	/// <summary>
	/// Starts far in the past so the first shot attempt is not held back by the timer.
	/// </summary>
	private float nextShotTime = -99;
	
	public Transform horizontalTransform;
	public Transform verticalTransform;	
	private EnemyWeapon towerWeapon;

	/// <summary>
	/// When this is empty, Start fills it from weaponPrefabs.
	/// </summary>
	public List<EnemyWeapon> towerWeapons;
	public List<WeaponSpawnPoint> weaponPrefabs;
	
	public List<GameObject> objectsToReleaseUponDeath;
	
	/// <summary>
	/// Every changeState clears this, and Seaking, Aiming and Still set it again.
	/// </summary>
	private  bool shouldRotateTowardsTarget = false;
	
	/// <summary>
	/// The target's VisibilityPoints. Lead, the armed checks and Eyes use it.
	/// </summary>
	private VisibilityPoints targetVisibility;
	
	
	public Material destroyedMaterial;
	private Renderer[] renderers;
	
	public bool countToKillTotal;
	
	private bool stillReached;
	public StillStateParameters stillParameters;
	
	/// <summary>
	/// The lead factor drifts at leadChangeSpeed per second toward a random goal in [minLeadFactor,
	/// maxLeadFactor], and a new goal is drawn on arrival. leadTime is the window passed to
	/// getMovementInTime.
	/// </summary>
	public bool modifyTargetByLead = true;
	public float minLeadFactor = 0.3f;
	public float maxLeadFactor = 1.0f;
	private float currentLeadFactor = 0.3f;
	private float desiredLeadFactor = 0.3f;
	public float leadChangeSpeed = 1.0f;
	public float leadTime = 0.2f;
	
	
	/// <summary>
	/// Inspector switch read by Update: it toggles activation once and clears itself.
	/// </summary>
	public bool testToggleActivate;
	
	
	private Transform transform_;
	
	
	private SoundSpreadEmitter soundEmitter;
	
	/// <summary>
	/// Copied into currentLife in Start.
	/// </summary>
	public int startLife = 20;
	private int currentLife = 20;
	
	public Silo silo;
	
	/// <summary>
	/// Aim point including lead, refreshed only by rotateTowardsTargetTransform; tryToShoot
	/// measures its angle against it.
	/// </summary>
	private Vector3 realTargetPositon;
	// Use this for initialization
	void  Start (){
		// Fetched before attachWeapons because attachWeapon hands it to each spawned weapon.
		soundEmitter = gameObject.GetComponent<SoundSpreadEmitter>();
		transform_ = transform;
		// Weapons are spawned only when none are assigned. With no spawn points either,
		// attachWeapons switches to Inactive.
		if(towerWeapons == null || towerWeapons.Count ==0){
			attachWeapons();
		}
		// Without a spawn point marked main, the first weapon is the one used for lead and aiming.
		if(towerWeapon == null && towerWeapons != null && towerWeapons.Count > 0){
			towerWeapon = towerWeapons[0];
		}
		
		audioIsPlayingX = false;
		audioIsPlayingY = false;
		
		if(silo!=null){
			silo.setTurret(this,false);
		}
		
		// Without an assigned target the object tagged Player is used. setTarget may swap it for
		// its VisibilityPoints.targetPoint.
		if(target == null){
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if(player!=null){
				setTarget(player.transform);
			}
		}else{
			setTarget(target);
		}
							
		// The array also holds this object's own renderer. It is used to hide the turret and to
		// swap materials on death.
		renderers = gameObject.GetComponentsInChildren<Renderer>();
			
		// The defaults (180, -180) are both under 360, so yaw counts as limited, and their
		// 360-degree span sets the over-180 flag. For pitch, the default min of -15 is under 90,
		// so pitch is limited.
		if(Mathf.Abs(rotationParameters.maxXrotation)<360 || Mathf.Abs(rotationParameters.minXrotation)<360){
			horizontalLimited = true;
			if(Mathf.Abs(rotationParameters.maxXrotation - rotationParameters.minXrotation)>180){
				horizontalLimitedOver180deg = true;
			}
		}
			
		
		if(Mathf.Abs(rotationParameters.maxYrotation)<90 || Mathf.Abs(rotationParameters.minYrotation)<90){
			verticalLimited = true;
		}	
		
		if(target != null){
			realTargetPositon = target.position;
		}
		
		currentLife = startLife;
		
		// The lead starts at its minimum and first drifts toward the maximum.
		currentLeadFactor = minLeadFactor;
		desiredLeadFactor = maxLeadFactor;

		if(isActive){
			changeState(currentState);
		}
			
	}
	
	/// <summary>
	/// Spawns a weapon for every spawn point in list order.
	/// </summary>
	private void attachWeapons(){		
		if(weaponPrefabs==null || weaponPrefabs.Count == 0){			
			changeState(State.Inactive);
			return;
		}
		for(int i=0, cnt = weaponPrefabs.Count; i < cnt; i++){
			attachWeapon(weaponPrefabs[i]);
		}
	}
	
	/// <summary>
	/// The weapon is parented under its spawn transform and given a zero local position, zero local
	/// rotation and unit scale, so it sits exactly on that transform.
	/// </summary>
	private void attachWeapon(WeaponSpawnPoint wpn){		
		GameObject weaponObj = (GameObject)Instantiate(wpn.weaponPrefab);
		Transform weaponTransform =  weaponObj.transform;
		weaponTransform.parent = wpn.weaponParent;
		weaponTransform.localRotation = Quaternion.identity;
		weaponTransform.localPosition = Vector3.zero;
		weaponTransform.localScale = Vector3.one;
		EnemyWeapon eWpn = weaponObj.GetComponent<EnemyWeapon>();
		eWpn.soundEmitter = soundEmitter;
		towerWeapons.Add(eWpn);		
		if(wpn.isMain){
			towerWeapon = eWpn;
		}
		
	}
	
	
	/// <summary>
	/// When the transform has VisibilityPoints, aiming uses its targetPoint rather than the
	/// transform itself, and Eyes gets the same points.
	/// </summary>
	private void setTarget(Transform tf){		
		StaticHelpers.Log("TowC.setTarget : "+tf.gameObject.name);
		targetVisibility = null;
		target = tf;
		wasTargetArmed = false;
		if(tf==null){
			return;
		}
		VisibilityPoints vs = tf.GetComponent<VisibilityPoints>();
		if(vs!=null){			
			StaticHelpers.Log("TowC.setTarget.visnotnull");
			targetVisibility = vs;
			target = targetVisibility.targetPoint;
			if(eyes){
				eyes.setTargetPoints(targetVisibility);
			}
		}
	}
	
	
	/// <summary>
	/// Works only from Inactive. A closed silo is opened first, and activation finishes later in
	/// siloOpened. With no silo, or an open one, activation happens at once.
	/// </summary>
	public void activate(){		
		if(currentState != State.Inactive){
			return;
		}
		
		toggleRenderersVisibility(true);
		if(silo!=null && !silo.IsOpen) {				
			silo.open();			
		}else{						
			actualActivate();
		}
		
	}
	
	/// <summary>
	/// Does nothing when already Inactive or Destroyed.
	/// </summary>
	public void desactivate(){
		if(currentState == State.Destroyed || currentState == State.Inactive){
			return;
		}
		
		if(stillParameters.moveToRotationOnStill){			
			changeState(State.Still);
			return;
		}else{
			actualDesactivate();
		}
	}
		
	
	/// <summary>
	/// Closes an open silo, then goes to Inactive, which cancels every timer.
	/// </summary>
	public void actualDesactivate(){
		if (currentState == State.Destroyed) {
			return;
		}
		if(silo!=null && silo.IsOpen){
			silo.hide();	
		}
		
		changeState(State.Inactive);
	}
	
	/// <summary>
	/// Finishes a pending activation only if nothing changed the state while the silo opened.
	/// </summary>
	public void siloOpened(){	
		if(currentState == State.Inactive){		
			actualActivate();			
		}	
	}
	
	/// <summary>
	/// Sets Still directly, without changeState, so running timers are not cancelled and
	/// stillReached is not reset. Renderers are hidden unless the silo wants to open again.
	/// </summary>
	public void siloClosed(){		
		if (currentState != State.Destroyed && currentState != State.Inactive) {
			currentState = State.Still;
		}
		if (!silo.WillingToOpen) {			
			toggleRenderersVisibility(false);			
		}
		
	}
	
	
	/// <summary>
	/// Every pending Invoke on this component is cancelled first, so only the timers started below
	/// stay active.
	/// </summary>
	private void changeState(State newState){
		CancelInvoke();	
		shouldRotateTowardsTarget = false;
		switch(newState){
		case State.Seaking:			
			shouldRotateTowardsTarget = true;
			isFollowingTarget = true;
			// currentState still holds the old state here, so coming from Inactive this picks
			// Vector3.forward. The call 0.05 s later runs once the state is Seaking, picks a real
			// direction and replaces the pending maxTimeWhenSeaking call.
			changeToNewRandomTarget();
			InvokeRepeating("checkTargetVisibility",seakingParameters.seakingVisibilityTime,seakingParameters.seakingVisibilityTime);
			Invoke("changeToNewRandomTarget",0.05f);
		break;
		
		case State.Aiming:	
			shouldRotateTowardsTarget = true;
			InvokeRepeating("checkTargetVisibility",seakingParameters.aimingVisibilityTime,seakingParameters.aimingVisibilityTime);
			InvokeRepeating("tryToShoot",shootingParameters.shotAttemptTime,shootingParameters.shotAttemptTime);
		break;
		
		case State.Still:
			shouldRotateTowardsTarget = true;
			if(stillParameters.moveToRotationOnStill){
				stillReached = false;
			}else{
				// When the turret doesn't move to a rest rotation, Still counts as reached at
				// once; with desactivateOnStillReached this goes on to Inactive, which is kept.
				currentState = newState;
				processStillReached();
				return;
			}
			break;
		
		default:
		break;
		}		
		currentState = newState;
	}
	
	/// <summary>
	/// Marks the turret active and starts scanning.
	/// </summary>
	public void actualActivate(){
		isActive = true;
		changeState(State.Seaking);
	}
	
	/// <summary>
	/// When the turret comes from Inactive, activate may leave it Inactive while a silo opens, so
	/// the Aiming switch is skipped.
	/// </summary>
	public void targetFound(bool notifyAI){		
		StaticHelpers.Log("TOWER CONTROLLER TARGET FOUD");
		if(currentState == State.Destroyed){
			return;
		}
		if(currentState == State.Inactive){
			activate();
		}
		// Damage or visibility drives the turret into Aiming, unless it is still Inactive while its
		// silo opens. The visibility check is then restarted at the slower aiming period, replacing
		// whatever period was running before, and a state change scheduled at a loss is dropped.
		if(currentState != State.Aiming && currentState != State.Inactive){
			changeState(State.Aiming);
		}
		if(currentState == State.Aiming){			
			CancelInvoke("changeStateAfterLost");
			CancelInvoke("checkTargetVisibility");
			InvokeRepeating("checkTargetVisibility",seakingParameters.aimingVisibilityTime,seakingParameters.aimingVisibilityTime);			
		}
		// The AI is notified only if one was given through setAI.
		if(ai!=null && notifyAI){			
			ai.targetVisibilityGained();
		}		
	}
	
	public void targetFound(){
		targetFound(true);
	}
		
	/// <summary>
	/// While Aiming, the visibility check switches to the faster scanning period so the target is
	/// picked up again sooner.
	/// </summary>
	public void targetLost(){		 
		StaticHelpers.Log("TOWER CONTROLLER TARGET LOST");
		if(currentState == State.Aiming){
			CancelInvoke("checkTargetVisibility");			
			InvokeRepeating("checkTargetVisibility",seakingParameters.seakingVisibilityTime,seakingParameters.seakingVisibilityTime);
		}
		if(shootingParameters.stateToChangeAfterLost != State.Aiming){
			if(shootingParameters.timeToChangeStateAfterLost == 0){
				changeStateAfterLost();
			}else{
				Invoke("changeStateAfterLost",shootingParameters.timeToChangeStateAfterLost);
			}
			
		}		
	}
	
	private void changeStateAfterLost(){
		changeState(shootingParameters.stateToChangeAfterLost);
	}
	
	/// <summary>
	/// Last result of checkTargetVisibility; targetFound and targetLost fire only when it flips.
	/// </summary>
	private bool isTargetVisible = false;
	
	/// <summary>
	/// Records the time and position of each sighting, and reports only the changes between seen
	/// and unseen.
	/// </summary>
	private void checkTargetVisibility(){
		if(! eyes){
			return;
		}
		
		StaticHelpers.Log("TowC.checktargetVisibility");
		if(eyes.checkVisibility()){			
			if(!isTargetVisible){						
				targetFound();
			}
			isTargetVisible = true;
			lastSeenTime = Time.time;
			lastVisiblePosition = target.position;
		}else{
			if(isTargetVisible){				
				targetLost();				
			}
			isTargetVisible = false;
		}
	}
	
	
	private Vector3 lastVisiblePosition;
	
	/// <summary>
	/// Example with minTimeWhenSeaking 3: a direction set at t=10 and reached at t=11.5 gives diff
	/// 1.5, so the next direction comes at t=13. Reached at t=14, diff is -1 and the change is
	/// immediate.
	/// </summary>
	public void targetReachedWhenSeaking(){		
		if(!isFollowingTarget){				
			return;		
		}		
		isFollowingTarget = false;
		float diff = lastChangeTargetTime+seakingParameters.minTimeWhenSeaking - Time.time;
		if(diff < 0){
			changeToNewRandomTarget();
		}else{		
			CancelInvoke("changeToNewRandomTarget");			
			Invoke("changeToNewRandomTarget",diff);
		}
		StaticHelpers.Log("targetReached");
	}
	
	/// <summary>
	/// Returns Euler angles, with yaw in y and pitch in x. Limited yaw is drawn between the limits
	/// and offset by the parent's world yaw, and limited pitch flips sign when the pitch parent's
	/// up points down. Unlimited axes draw from [-180,180] and [-90,90].
	/// </summary>
	private Vector3 findRandomTarget(){	
		
		if(currentState == State.Destroyed || currentState == State.Inactive ){
			return Vector3.forward;
		}
		
		Vector3 newTargetDirection = Vector3.zero;
		if(horizontalLimited){
			if(rotationParameters.maxXrotation > rotationParameters.minXrotation){
				newTargetDirection.y = Random.Range(rotationParameters.minXrotation,rotationParameters.maxXrotation);
			}else{
				newTargetDirection.y = Random.Range(rotationParameters.maxXrotation,rotationParameters.minXrotation);
			}			
			newTargetDirection.y -= horizontalTransform.parent.rotation.eulerAngles.y;
		}else{
			newTargetDirection.y = Random.Range(-180f,180f);
		}
		if(verticalLimited){
			if(verticalTransform.parent.up.y > 0){
				if(rotationParameters.maxYrotation > rotationParameters.minYrotation){
					newTargetDirection.x =  Random.Range(rotationParameters.minYrotation,rotationParameters.maxYrotation);
				}else{
					newTargetDirection.x =  Random.Range(rotationParameters.maxYrotation,rotationParameters.minYrotation);
				}								
			}else{				
				if( rotationParameters.maxYrotation > rotationParameters.minYrotation){
					newTargetDirection.x =  -Random.Range(rotationParameters.minYrotation,rotationParameters.maxYrotation);
				}else{				
					newTargetDirection.x =  -Random.Range(-rotationParameters.minYrotation,-rotationParameters.maxYrotation);
				}
			}
			newTargetDirection.x += verticalTransform.parent.rotation.x;
			newTargetDirection.x += verticalTransform.parent.rotation.z;
		}else{
			newTargetDirection.x = Random.Range(-90f,90f);
		}		
		StaticHelpers.Log(" TowerController. RandomTargetDirection: "+newTargetDirection);
		
		return newTargetDirection;
	}
	
	/// <summary>
	/// Reschedules itself. The new direction cancels any pending call first, so only one chain
	/// stays queued.
	/// </summary>
	public void changeToNewRandomTarget(){
		changeToNewTargetFromEuler(findRandomTarget());
		Invoke("changeToNewRandomTarget",seakingParameters.maxTimeWhenSeaking);
	}
	
	/// <summary>
	/// Unlike setTarget, this keeps the given transform as the aim point, stops the random rescan
	/// chain and treats the new target as being followed.
	/// </summary>
	public void changeToNewTarget(Transform tf){
		targetVisibility = null;
		target = tf;
		targetVisibility = target.GetComponent<VisibilityPoints>();
		if(eyes!=null){
			eyes.setTargetPoints(targetVisibility);
		}		
		isFollowingTarget = true;
		lastChangeTargetTime = Time.time;
		CancelInvoke("changeToNewRandomTarget");
	}
	
	/// <summary>
	/// Both desired rotations get the same Euler angles; the horizontal path later keeps only y and
	/// the vertical path only x.
	/// </summary>
	public void changeToNewTargetFromEuler(Vector3 dir){
		desiredRotationX = Quaternion.Euler(dir);	
		desiredRotationY = Quaternion.Euler(dir);
		isFollowingTarget = true;
		lastChangeTargetTime = Time.time;		
		CancelInvoke("changeToNewRandomTarget");
	}
		
	/// <summary>
	/// Used in Seaking to turn toward the current scan direction, with both axes kept inside their
	/// limits.
	/// </summary>
	void rotateTowardsStillDirection(){
		getBaseDesiredRotationHorizontal(desiredRotationX);
		rotateHorizontal(true);
		
		getBaseDesiredRotationVertical(desiredRotationY);
		rotateVertical(true);
	}
	
	/// <summary>
	/// Only the pitch moves, and without limits, so stillDirectionY may lie outside the pitch
	/// range.
	/// </summary>
	void rotateToStillStatePosition(){
		getVerticalRotationToStill();	
		StaticHelpers.Log("TowC.rotatetoStillState : "+tmpDesiredRotationY);
		rotateVertical(false);
	}
	
	/// <summary>
	/// Desired world rotations for the yaw and pitch parts, set from a scan direction or from the
	/// aim point.
	/// </summary>
	private Quaternion desiredRotationX;
	private Quaternion desiredRotationY;
	
	
	void changeLeadFactor(){
		desiredLeadFactor = Random.Range(minLeadFactor,maxLeadFactor);
	}
	
	
	/// <summary>
	/// Lead example: target 30 m away with weaponPower 60 gives time 0.5. A velocity of (4,0,0) per
	/// second then gives (2,0,0), and lead factor 0.5 moves the aim point 1 m ahead.
	/// </summary>
	void rotateTowardsTargetTransform(){		
		realTargetPositon = target.position;
		// Lead needs VisibilityPoints for the motion sample and a main weapon for the projectile
		// speed; with any weapon, Start has set towerWeapon.
		if(modifyTargetByLead && targetVisibility != null && towerWeapons != null && towerWeapons.Count>0){			
			SingleMovement step = targetVisibility.getMovementInTime(leadTime);
			Vector3 realRoute = step.step/step.timeDelta;			
			float time = (realTargetPositon- transform_.position).magnitude/towerWeapon.weaponStats.weaponPower;
			if(desiredLeadFactor>currentLeadFactor){
				currentLeadFactor+=Time.deltaTime*leadChangeSpeed;
				if(currentLeadFactor > desiredLeadFactor){
					currentLeadFactor = desiredLeadFactor;
					changeLeadFactor();
				}
			}else{
				currentLeadFactor-=Time.deltaTime*leadChangeSpeed;
				if(currentLeadFactor < desiredLeadFactor){
					currentLeadFactor = desiredLeadFactor;
					changeLeadFactor();
				}
			}			
			realRoute*=time;
			realRoute*=currentLeadFactor;			
			realTargetPositon+=realRoute;
			
		}		
		
		desiredDirection = (realTargetPositon-horizontalTransform.position).normalized;
		desiredRotationX = Quaternion.LookRotation(desiredDirection,-horizontalTransform.parent.up);
		getBaseDesiredRotationHorizontal(desiredRotationX);		
		rotateHorizontal(true);
		
		desiredDirection = (realTargetPositon-verticalTransform.position).normalized;
		Debug.DrawRay(towerWeapon.transform.position,desiredDirection*100,Color.red);
		desiredRotationY = Quaternion.LookRotation(desiredDirection,verticalTransform.parent.up);			
		getBaseDesiredRotationVertical(desiredRotationY);		
		rotateVertical(true);
	}
	
	/// <summary>
	/// Per-frame scratch values filled by the getBase methods and read by the rotate methods, so
	/// each get call must come before its rotate call.
	/// </summary>
	Quaternion tmpHorizontal;
	Quaternion tmpVertical;
	Vector3 tmpVerticalVector;
	Vector3 tmpHorizontalVector;
	
	
	private Vector3 tmpDesiredRotationX;
	private Vector3 tmpDesiredRotationY;
		
	/// <summary>
	/// Turns a world rotation into a local yaw. The parent's world Euler angles are subtracted, the
	/// result is mirrored when the parent's z angle exceeds 90, y alone is kept, and both the
	/// desired and current yaw are brought into [-180,180].
	/// </summary>
	private void getBaseDesiredRotationHorizontal(Quaternion desDirection){
		tmpHorizontal = horizontalTransform.localRotation;		
		tmpHorizontalVector = tmpHorizontal.eulerAngles;
		tmpDesiredRotationX = desDirection.eulerAngles;
		
		tmpDesiredRotationX-=horizontalTransform.parent.rotation.eulerAngles;
		if(Mathf.Abs(horizontalTransform.parent.rotation.eulerAngles.z)> 90){
			tmpDesiredRotationX.y = -tmpDesiredRotationX.y;
		}
		tmpDesiredRotationX.x = 0;
		tmpDesiredRotationX.z = 0;		
		tmpDesiredRotationX.y = keepAngleReadable(tmpDesiredRotationX.y);
		tmpHorizontalVector.y = keepAngleReadable(tmpHorizontalVector.y);	
			
	}	
	
	/// <summary>
	/// Clamps to the limits, then moves at most rotationXspeed*deltaTime. For example, desired 30,
	/// current 10, speed 60 and dt 0.02 give a step of 1.2, so the yaw becomes 11.2.
	/// </summary>
	void rotateHorizontal(bool limited){
				
		if(horizontalLimited && limited){			
			tmpDesiredRotationX = correctHorizontalRotationBoundry(tmpDesiredRotationX);				
		}	
		// Taking the wrapped difference turns the short way: desired 170 and current -170 give
		// 340, which becomes -20.
		diff = keepAngleReadable(tmpDesiredRotationX.y - tmpHorizontalVector.y);			
		maxDiff = Time.deltaTime*rotationParameters.rotationXspeed;		
		if(diff>maxDiff){		
			tmpDesiredRotationX.y = tmpHorizontalVector.y + maxDiff;			
		}else if(diff<-maxDiff){
			tmpDesiredRotationX.y = tmpHorizontalVector.y - maxDiff;
		}
		
		if(Mathf.Abs(diff) > soundParameters.minDiffToPlaySound){
			tmpRotatingX = true;
		}
				
		
		horizontalTransform.localRotation = Quaternion.Euler(tmpDesiredRotationX);
	}
	
	
	/// <summary>
	/// Pitch-only target for Still, with yaw and roll at zero.
	/// </summary>
	private void getVerticalRotationToStill(){
		tmpVertical = verticalTransform.localRotation;
		tmpVerticalVector = tmpVertical.eulerAngles;
		tmpDesiredRotationY = Vector3.zero;
		tmpDesiredRotationY.x = stillParameters.stillDirectionY;
	}
	
	/// <summary>
	/// Shared scratch values; rotateVertical's diff also decides when Still is reached.
	/// </summary>
	private float diff;
	private float maxDiff;
	
	/// <summary>
	/// Cleared at the start of every Update and set by the rotate methods.
	/// </summary>
	private bool tmpRotatingX = false;
	private bool tmpRotatingY = false;
	
	/// <summary>
	/// Subtracts only the parent's pitch. The sign flip is keyed to the roll of the yaw transform's
	/// parent, the same test used for yaw.
	/// </summary>
	private void getBaseDesiredRotationVertical(Quaternion desDirection){
		tmpVertical = verticalTransform.localRotation;		
		tmpVerticalVector = tmpVertical.eulerAngles;
		tmpDesiredRotationY = desDirection.eulerAngles;
		
		tmpDesiredRotationY.x-=verticalTransform.parent.rotation.eulerAngles.x;
		if(Mathf.Abs(horizontalTransform.parent.rotation.eulerAngles.z)> 90){
			tmpDesiredRotationY.x = -tmpDesiredRotationY.x;
		}
		tmpDesiredRotationY.y = 0;
		tmpDesiredRotationY.z = 0;						
	}
	
	/// <summary>
	/// The speed clamp means the rest angle is reached only over several frames. Still counts as
	/// reached once less than 0.01 degrees remains.
	/// </summary>
	void rotateVertical(bool limited){		
		
		if(verticalLimited && limited){
			tmpDesiredRotationY= correctVerticalRotationBoundry(tmpDesiredRotationY);				
		}
		
		diff = keepAngleReadable(tmpDesiredRotationY.x - tmpVerticalVector.x);
		
		maxDiff = Time.deltaTime*rotationParameters.rotationYspeed;
		
		if(diff>maxDiff){
						
			tmpDesiredRotationY.x = tmpVerticalVector.x + maxDiff;
			
		}else if(diff<-maxDiff){
		
			tmpDesiredRotationY.x = tmpVerticalVector.x - maxDiff;
			
		}
			
		if(currentState==State.Still && !stillReached && Mathf.Abs(diff)<0.01f){			
			processStillReached();
		}		
		
		if(Mathf.Abs(diff) > soundParameters.minDiffToPlaySound){
			tmpRotatingY = true;
		}
		
		verticalTransform.localRotation = Quaternion.Euler(tmpDesiredRotationY);		
	}
	
	/// <summary>
	/// With desactivateOnStillReached this goes on to Inactive, which closes the silo; that frame's
	/// rotation is still applied by the caller.
	/// </summary>
	private void processStillReached(){
		stillReached = true;			
		if(stillParameters.desactivateOnStillReached){
			actualDesactivate();
		}
	}
	
	/// <summary>
	/// The test toggle is handled first, so a state change it causes already applies to this
	/// frame's switch.
	/// </summary>
	void Update (){
		
		if(testToggleActivate){
			testToggleActivate = false;
			if(currentState==State.Inactive){
				activate();
			}else{
				desactivate();
			}
		}
		tmpRotatingX = false;
		tmpRotatingY = false;
		switch(currentState){			
		case State.Seaking:
			if(shouldRotateTowardsTarget){								
				rotateTowardsStillDirection();
				// Arrival means neither axis had more than minDiffToPlaySound left to turn this
				// frame.
				if(!tmpRotatingX && !tmpRotatingY){
					targetReachedWhenSeaking();
				}
			}
		break;
		case State.Aiming:
			if(shouldRotateTowardsTarget){				
				rotateTowardsTargetTransform();
			}
		break;
		
		case State.Still:			
			if(! stillReached){
				rotateToStillStatePosition();			
			}			
		break;
		
		default:
		break;
		
		}
		
		toggleAudio(tmpRotatingX,tmpRotatingY);
	}
		
	
	/// <summary>
	/// One loop sound covers both axes.
	/// </summary>
	private void toggleAudio(bool playX, bool playY){
		toggleAudioX(playX || playY);
	}
	
	private Vector3 correctTargetIfNotInHorizontalRange(Vector3 tempDesiredHorizontal, Vector3 currentRotVector){		
		if(tempDesiredHorizontal.y < rotationParameters.maxXrotation && tempDesiredHorizontal.y > rotationParameters.minXrotation){
			return tempDesiredHorizontal;
		}		
		bool currShouldBeMin = false;
		bool destShouldBeMin = false;
		if(Mathf.Abs(tempDesiredHorizontal.y - rotationParameters.minYrotation) < Mathf.Abs(tempDesiredHorizontal.y - rotationParameters.maxYrotation)){
			destShouldBeMin = true;
		}
	
		if(Mathf.Abs(currentRotVector.y - rotationParameters.minYrotation) < Mathf.Abs(rotationParameters.maxYrotation - currentRotVector.y)){
			currShouldBeMin = true;
		}
		if(currShouldBeMin){			
			if(!destShouldBeMin){				
				tempDesiredHorizontal.y = keepAngleReadable(rotationParameters.minXrotation + 180);				
			}
		}else{			
			if(destShouldBeMin){				
				tempDesiredHorizontal.y = keepAngleReadable(rotationParameters.maxXrotation - 180);
			}
		}		
		return tempDesiredHorizontal;
	}	
	
	
	//SOund Section
	
	private bool audioIsPlayingX;
	
	/// <summary>
	/// Acts only when the wanted state differs from the current one, so the loop is not restarted
	/// every frame.
	/// </summary>
	public void toggleAudioX(bool play){
		if(audioIsPlayingX && !play){
			SoundManager.StopSFXObject(soundParameters.rotationAudioSourceX);
			audioIsPlayingX = false;
		}else if(!audioIsPlayingX && play){
			audioIsPlayingX = true;						
			SoundPlayer.playCustomSoundLoop(soundParameters.rotationXSound,soundParameters.rotationAudioSourceX);		
		}
	}
	
	private bool audioIsPlayingY;
	
	/// <summary>
	/// Wraps into [-180,180] for inputs within [-900,900]; for example, -700 becomes 20 and 350
	/// becomes -10.
	/// </summary>
	private float keepAngleReadable(float angle){
		if(angle<-540){
			angle+=720;
		}else if(angle>540){
			angle-=720;
		}else if(angle<-180){
			angle+=360;
		}else if(angle>180){			
			angle-=360;
		}		
		return angle;
	}
	
	/// <summary>
	/// Clamps yaw to the limits. With limits -90..90, a yaw of 120 becomes 90, and a value above
	/// 180 is also compared after subtracting 360.
	/// </summary>
	private Vector3 correctHorizontalRotationBoundry(Vector3 tmpRotX){
		if(tmpRotX.y<rotationParameters.minXrotation || ((tmpRotX.y-360)<rotationParameters.minXrotation && tmpRotX.y>180)){
			tmpRotX.y = rotationParameters.minXrotation;
		}else if(tmpRotX.y>rotationParameters.maxXrotation || ((tmpRotX.y+360)>rotationParameters.maxXrotation && tmpRotX.y<-180)){
			tmpRotX.y = rotationParameters.maxXrotation;
		}
		return tmpRotX;
	}
	
	/// <summary>
	/// Wraps once into [-180,180], then clamps. With the default range [-15,90], an eulerAngles
	/// pitch of 340 becomes -20 and then -15.
	/// </summary>
	private Vector3 correctVerticalRotationBoundry(Vector3 tmpRotY){
		if(tmpRotY.x>180){
			tmpRotY.x-=360;
		}else if(tmpRotY.x<-180){
			tmpRotY.x+=360;
		}
		if(tmpRotY.x < rotationParameters.minYrotation){
			tmpRotY.x = rotationParameters.minYrotation;
		}else if(tmpRotY.x > rotationParameters.maxYrotation){
			tmpRotY.x = rotationParameters.maxYrotation;
		}
		return tmpRotY;
	}
	
	
	
	//rotation constraints
	
	
	private bool horizontalLimited = false;
	/// <summary>
	/// Set in Start from the rotation limits.
	/// </summary>
	private bool horizontalLimitedOver180deg = false;
	private bool verticalLimited = false;
	
	
	
	/// <summary>
	/// Checks, in order: the shot timer, the time since the target was last seen, the armed rules
	/// and the aim angle. Then every weapon is tried, and the timer moves only if one of them
	/// fired; otherwise the next repeating call retries.
	/// </summary>
	public void tryToShoot(){
		StaticHelpers.Log("TwoerC.tryToShoot");
		if(nextShotTime>Time.time){			
			return;
		}		
		StaticHelpers.Log("TwoerC.tryToShootOkTime");
		if(! isTargetVisible && shootingParameters.stopShootingIfNotVisible &&  Time.time>(lastSeenTime+shootingParameters.stopShootingTime)){
			return;			
		}
		if(!shootingParameters.attackUnarmedTarget && !checkIfTargetIsArmed()){			
			return;
		}
		
		checkIfTargetIsArmed();
		if(!wasTargetArmed && !shootingParameters.unarmedTargetTriggersAttack){
			return;
		}
		
		if(shootingParameters.minAngleToShoot >=0 && Mathf.Abs(Vector3.Angle(verticalTransform.forward,realTargetPositon-verticalTransform.position))>shootingParameters.minAngleToShoot){
			return;
		}
		StaticHelpers.Log("TwoerC.tryToShootOkAngle");
		bool shot = false;
		for(int i = 0, cnt = towerWeapons.Count; i<cnt;i++){
			if(towerWeapons[i].tryToShoot()){
				shot = true;
			}
		}
		if(shot){
			nextShotTime = Time.time + Random.Range(shootingParameters.minTimeBetweenShots,shootingParameters.maxTimeBetweenShots);
		}
		
	}
	
	/// <summary>
	/// Destroyed cancels all timers and makes Update idle. Weapons and the listed objects are
	/// detached as tumbling rigidbodies, and the pitch part is destroyed.
	/// </summary>
	public void die(){
		changeState(State.Destroyed);		
		changeMaterialsToDestroyed();
		
		if(objectsToReleaseUponDeath!=null && objectsToReleaseUponDeath.Count>=0){			
			for(int i = 0, cnt = objectsToReleaseUponDeath.Count; i< cnt;i++){
				objectsToReleaseUponDeath[i].transform.parent = null;
				Rigidbody body = objectsToReleaseUponDeath[i].AddComponent<Rigidbody>();
				body.mass = 20;
				body.useGravity = true;			
				body.isKinematic = false;
				// Each torque component is drawn from [-0.5, 0.5] before scaling, so the spin
				// direction is random.
				body.AddTorque(new Vector3(Random.value-0.5f,Random.value-0.5f,Random.value-0.5f)*1200000);
			}			
		}
		
		if(towerWeapons != null && towerWeapons.Count>0){			
			for(int i = 0, cnt = towerWeapons.Count; i<cnt;i++){
				if(towerWeapons[i]){		
					towerWeapons[i].transform.parent = null;
					towerWeapons[i].animation.Stop();				
					Rigidbody body = towerWeapons[i].gameObject.AddComponent<Rigidbody>();
					body.mass = 100;
					body.useGravity = true;			
					body.isKinematic = false;
					body.AddTorque(new Vector3(Random.value-0.5f,Random.value-0.5f,Random.value-0.5f)*400000);
				}
			}
			// The list and towerWeapon are cleared so no later call reaches the detached weapons.
			towerWeapons.RemoveRange(0,towerWeapons.Count);
			towerWeapon = null;
		}		
		Destroy(verticalTransform.gameObject);
		verticalTransform = null;
		
		
		
		soundParameters.destructionSound.randomVolume = false;
		float distance = (transform_.position - target.position).sqrMagnitude;
		if(distance<=10){
			distance = 10;
		}
		
		// Volume is 10 over the squared distance, capped at 1 by the floor of 10. For example, 5 m
		// gives 25 and a volume of 0.4.
		soundParameters.destructionSound.maxVolume = 10/distance;
		soundParameters.destructionSound.minVolume = soundParameters.destructionSound.maxVolume;
		SoundPlayer.playCustomSound(soundParameters.destructionSound, transform_.position);
		
		if(countToKillTotal){
			notifyOfKill();
		}
		
		VisualEffectsSingleton.Instance.showDestroyedTurretParticle(transform_.position+transform_.up*0.1f,transform_.up,null);
		return;
	}	
	
	/// <summary>
	/// Reported only when countToKillTotal is set.
	/// </summary>
	private void notifyOfKill (){
		StaticHelpers.Log("TOWER DESTROYED - NOTIFY OBJECTIVE CONTROLLER");
		LevelProgressController.Instance.addEnemiesKilled();
	}
	
	/// <summary>
	/// Does nothing without destroyedMaterial, and applies it to every renderer cached in Start.
	/// </summary>
	private void changeMaterialsToDestroyed(){
		if(destroyedMaterial == null){
			return;
		}
		if(renderer!=null){                           
            renderer.material = destroyedMaterial;			
		}
		if(renderers.Length>0){
			for(int i = 0, cnt = renderers.Length; i<cnt; i++){
				if(renderers[i]!=null){
					renderers[i].material = destroyedMaterial;
				}
			}
		}		
	}
	
	/// <summary>
	/// Also works before Start has filled renderers, since the array is checked for null.
	/// </summary>
	public void toggleRenderersVisibility(bool visible){
		if(renderer!=null){
			renderer.enabled = visible;
		}
		if(renderers!=null && renderers.Length>0){
			for(int i = 0, cnt = renderers.Length; i<cnt; i++){
				if(renderers[i]!=null){
					renderers[i].enabled = visible;
				}
			}
		}		
	}
	
	/// <summary>
	/// Damage that does not kill alerts the turret through targetFound. After destruction the same
	/// path returns at once, because targetFound ignores Destroyed.
	/// </summary>
	public void receiveDamage(int dmg){
		currentLife-=dmg;
		if(currentLife<=0 && currentState!=State.Destroyed){			
			die();
		}else{
			targetFound();
		}
	}	
	
	/// <summary>
	/// A sound with a location sends an active turret to Aiming. Without one, only Still goes back
	/// to scanning. Either kind wakes an Inactive turret.
	/// </summary>
	public void heardSound(Vector3 soundOrigin, bool withLocation){		
		if(withLocation){
			if(currentState!=State.Destroyed && currentState != State.Aiming && currentState != State.Inactive ){
				changeState(State.Aiming);			
			}else if(currentState == State.Inactive){
				activate();
			}
		}else{
			if( currentState ==State.Still){
				changeState(State.Seaking);
			}else if( currentState == State.Inactive){
				activate();
			}			
		}		
	}
	
	
	//true if ok
	public bool checkIfTargetIsArmed(){
		// Returns false when the target has no VisibilityPoints. A positive result also latches
		// wasTargetArmed.
		StaticHelpers.Log("TowCs.checkIfTargetIsArmed");
		if(targetVisibility  == null){
			return false;
		}
		StaticHelpers.Log("TowCs.checkIfTargetIsArmed targetVis not null");
		if(targetVisibility.checkIfTargetIsArmed()){
			wasTargetArmed = true;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The AI is told when visibility is gained through targetFound.
	/// </summary>
	public void setAI(NPC_AI newAI){
		ai = newAI;
	}
	
	private NPC_AI ai;
	
	

}
