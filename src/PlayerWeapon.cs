/*
 * Player-held weapon built on WeaponBase that adds pickup, drop and throw-away states, sounds, and
 * a swap between an outline material and a normal material. Start caches the renderer's local
 * pose, the physical collider's local pose and the initial world rotation, so that later drops and
 * pickups can restore them. Shooting is split into parts: shoot plays the animation and effects,
 * animation callbacks pass events on to a WeaponController and schedule readiness, and removeAmmo
 * changes the count. throwAwayLoadedWeapon, throwAwayEmptyWeapon and pickUpWeapon move the weapon
 * between held and lying states by changing rigidbody, colliders, animation and scale together.
 */
using UnityEngine;
public class PlayerWeapon : WeaponBase {
	public WeaponVisuals weaponVisuals;
	public bool playPickupSound = true;
	public bool playPickupAmmoSound = true;
	public bool playEmptyClipSoundOnthrowAway = true;
	/// <summary>
	/// When true at Start, the renderer gets the outline material; takeAmmoFromLayingWeapon also
	/// refuses to give ammo unless this is set.
	/// </summary>
	public bool readyToPickUp = false;
	/// <summary>
	/// Seconds a thrown-away empty weapon stays before disappearing; zero or less makes
	/// invokeDisappear remove it at once.
	/// </summary>
	public float timeAfterThrowAway = 10.0f;
	public int crosshairSize = 1;
	/// <summary>
	/// Local pose of the renderer captured in Start and restored by pickUpWeapon, after the
	/// spinning of a lying weapon has moved it.
	/// </summary>
	private Vector3 weaponRendererStartPosition;
	private Quaternion weaponRendererStartRotation;
	public Collider physicalCollider;
	private Transform physicalColliderTransform;
	/// <summary>
	/// World rotation at Start, reapplied when a loaded weapon is dropped so it always lies the
	/// same way.
	/// </summary>
	private Quaternion defaultRotation;
	private Quaternion colliderLocalRotation;
	/// <summary>
	/// Restored by throwAwayEmptyWeapon and captured again by pickUpWeapon.
	/// </summary>
	private Vector3 colliderLocalPosition;
	public SoundSerialized pickupSound;
	public SoundSerialized pickupAmmoSound;
	public SoundSerialized emptyClipSound;
	public enum PlayerWeapons {ShotgunBasic, LaserPistol, LaserRifle, HandWeapon, Laser, LaserAutomatic}
	public PlayerWeapons weaponID;
	public bool isHand = false;
	public BulletBase handBullet;
	public float timeAfterSpawn = 0.0f;

	/// <summary>
	/// Looked up in Start only for hand weapons; other weapons get it from
	/// registerWeaponController, and while it is null the controller relays do nothing.
	/// </summary>
	private WeaponController weaponController;

	/// <summary>
	/// StartInitialization must run first because it caches _transform, which is read for
	/// defaultRotation below.
	/// </summary>
	void Start () {
		StartInitialization ();
		if (isHand) {
			weaponController = FindObjectOfType<WeaponController>();
		}
		weaponRendererStartPosition = weaponVisuals.weaponRendererTransform.localPosition;
		weaponRendererStartRotation = weaponVisuals.weaponRendererTransform.localRotation;
		defaultRotation = _transform.rotation;
		physicalColliderTransform = physicalCollider.transform;
		colliderLocalPosition = physicalColliderTransform.localPosition;
		colliderLocalRotation = physicalColliderTransform.localRotation;
		if (readyToPickUp && weaponVisuals.outlineMaterial != null) {
			weaponVisuals.weaponRenderer.material = weaponVisuals.outlineMaterial;
		}
	}

	/// <summary>
	/// The response is filled even on refusal, so callers always get barrels, power and bullet.
	/// Returns true only when ready with positive ammo, and it then clears readyToShoot; ammo is
	/// not changed here. If ready but at zero or fewer rounds, response.ammo becomes -1 to mark the
	/// weapon as empty.
	/// </summary>
	public override bool shoot (out ShotResponse response)
	{
		response = new ShotResponse ();
		response.barrels = weaponComponents.Barrels;
		response.weaponPower = weaponStats.weaponPower;
		response.bullet = weaponComponents.Bullet;
		response.ammo = currentAmmo;
		response.weaponSpread = weaponStats.spread;
		response.bulletLightEnabled = lightEnabled;
		response.animationTimeChangeDuration = animationSettings.animationTimeChangeDuration;
		response.soundRange = weaponStats.soundRange;
		if (readyToShoot) {
			if (currentAmmo > 0) {
				animationSettings._animation.Play(animationSettings.shootAnimationName);
				readyToShoot = false;
				response.ammo = currentAmmo;
				if (playShotSound) {
					// barrels[0] is the origin for sound and effects, so at least one barrel must
					// be assigned.
					SoundPlayer.playCustomSound(fireSound, response.barrels[0].transform.position);
				}
				// A muzzle flash takes precedence; a flare is considered only without one, and the
				// quality setting decides whether it is shown as important, not important, or not
				// at all.
				if (weaponStats.useMuzzleFlash) {
					if (QualityController.Instance.getPlayerMuzzleFlash()) {
						VisualEffectsSingleton.Instance.showMuzzleFlash(response.barrels[0].transform.position, response.barrels[0].transform.forward);
					}
				} else {
					if (weaponStats.useFlare) {
						if (QualityController.Instance.getPlayerFlareImportant()) {
							VisualEffectsSingleton.Instance.showConventionalFlare(response.barrels[0].position + response.barrels[0].forward * weaponStats.flarePositionFromBarrel, response.barrels[0], true, weaponStats.flareType, weaponStats.flareProbability, true);
						} else if (QualityController.Instance.getPlayerFlareNotImportant()) {
							VisualEffectsSingleton.Instance.showConventionalFlare(response.barrels[0].position + response.barrels[0].forward * weaponStats.flarePositionFromBarrel, response.barrels[0], false, weaponStats.flareType, weaponStats.flareProbability, true);
						}
					}
				}
				return true;
			} else {
				response.ammo = -1;
				return false;
			}
		} else {
			return false;
		}
	}

	/// <summary>
	/// Adds val, so a caller removing rounds passes a negative number; infinite ammo ignores the
	/// call.
	/// </summary>
	public void removeAmmo(int val) {
		if (!infiniteAmmo) {
			currentAmmo += val;
		}
	}
	public void fire(){
		if (weaponController != null) {
			weaponController.shotEventFromAnimationReceived();
		}
	}
	/// <summary>
	/// The delay depends on remaining ammo: timeToShootAfterAnimation while rounds remain,
	/// timeToThrowAwayAfterAnimation when empty. A delay of zero or less readies the weapon
	/// immediately.
	/// </summary>
	public void shootAnimationEnded(){
		if (currentAmmo > 0) {
			if (weaponStats.timeToShootAfterAnimation > 0) {
				Invoke ("weaponReadyAfterShot", weaponStats.timeToShootAfterAnimation);
			} else {
				weaponReadyAfterShot ();
			}
		} else {
			if (weaponStats.timeToThrowAwayAfterAnimation > 0) {
				Invoke ("weaponReadyAfterShot", weaponStats.timeToThrowAwayAfterAnimation);
			} else {
				weaponReadyAfterShot ();
			}
		}
	}
	/// <summary>
	/// Runs the base readiness rule first, then the player-specific follow-ups.
	/// </summary>
	public void weaponReadyAfterShot(){
		base.weaponReadyAfterShot ();
		if (isHand && weaponController != null) {
			if (weaponController.foundWeapon != null) {
				PlayerWeapon newWeapon = weaponController.foundWeapon;
				weaponController.disableWeaponToPickup(newWeapon);
				weaponController.enableWeaponToPickup(newWeapon);
			}
		}
		// When the weapon is empty, tryToShoot is called again on the controller.
		if (currentAmmo == 0 && weaponController != null) {
			if (weaponController.inventory.currentWeapon == this) { //ON VERIFIE QU'IL S'AGIT BIEN DE L'ARME ACTUELLE ET PAS D'UNE ARME PRECEDEMMENT LANCEE QUI CALLBACKIT.
				weaponController.tryToShoot();
			}
		}
	}
	/// <summary>
	/// Reuses or adds a rigidbody, puts the physical collider back to its Start pose, and hands the
	/// weapon to physics with gravity on.
	/// </summary>
	public void throwAwayEmptyWeapon(){
		_rigidbody = gameObject.GetComponent<Rigidbody> ();
		if (!_rigidbody) {
			_rigidbody = gameObject.AddComponent<Rigidbody>();
		}
		physicalColliderTransform.localRotation = colliderLocalRotation;
		physicalColliderTransform.localPosition = colliderLocalPosition;
		_rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		_rigidbody.isKinematic = false;
		_rigidbody.useGravity = true;
		animationSettings._animation.Stop ();
		// The Animation component is destroyed, not just stopped, so it can no longer drive the
		// falling weapon.
		Destroy (animationSettings._animation);
		// Example: mass 2 and forward (0,-0.6,0.8) give (0,-1.2,1.6); y is clamped to (0,0,1.6),
		// then scaled to (0,0,320), so the weapon is never thrown downward.
		Vector3 force = GetComponent<Transform> ().forward * _rigidbody.mass;
		if(force.y < 0)
			force.y = 0.0f;
		rigidbody.AddForce (force * 200.0f);
		// Random spin: x and z components lie in [-1,1) and y in [-0.5,0.5), each multiplied by
		// 50.
		rigidbody.AddTorque (new Vector3 ((Random.value - 0.5f)*2.0f, Random.value - 0.5f, (Random.value - 0.5f)*2.0f) * 50.0f); 
		physicalCollider.enabled = true;
		if (playEmptyClipSoundOnthrowAway) {
			SoundPlayer.playCustomSound (emptyClipSound, _transform.position);
		}
		if (collisionSoundPlayer) {
			collisionSoundPlayer.enabled = true;
		}
		setParent (null);
		invokeDisappear (timeAfterThrowAway);
		// Enlarges by 4/3, 4/3 and 5/3; pickUpWeapon multiplies by 0.75, 0.75 and 0.6, which
		// undoes this exactly (0.75×4/3 = 1, 0.6×5/3 = 1).
		_transform.localScale = new Vector3 (_transform.localScale.x * 4.0f/3.0f, _transform.localScale.y * 4.0f/3.0f, _transform.localScale.z * 5.0f/3.0f);
	}

	/// <summary>
	/// Leaves the weapon lying at dropPosition as a pickup: kinematic with no gravity, spinning,
	/// outlined, pickup collider on and physical collider off.
	/// </summary>
	public void throwAwayLoadedWeapon(Vector3 dropPosition){
		animationSettings._animation.enabled = false;
		weaponVisuals.weaponRotate.enabled = true;
		readyToShoot = false;
		readyToPickUp = true;
		collider.enabled = true;
		setParent(null);
		_transform.position = dropPosition;
		_transform.rotation = defaultRotation;
		_rigidbody = gameObject.GetComponent<Rigidbody> ();
		if (!_rigidbody) {
			_rigidbody = gameObject.AddComponent<Rigidbody>();
		}
		_rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		_rigidbody.isKinematic = true;
		_rigidbody.useGravity = false;
		weaponVisuals.weaponRenderer.material = weaponVisuals.outlineMaterial;
		physicalCollider.transform.rotation = _transform.rotation;
		physicalCollider.enabled = false;
		_transform.localScale = new Vector3 (_transform.localScale.x * 4.0f/3.0f, _transform.localScale.y * 4.0f/3.0f, _transform.localScale.z * 5.0f/3.0f);
	}
	public void registerWeaponController(WeaponController wc){
		weaponController = wc;
	}

	/// <summary>
	/// Reverses a drop: the rigidbody is destroyed, the renderer pose is restored, the pickup
	/// animation plays and any pending disappear is cancelled. readyToShoot stays false here.
	/// </summary>
	public void pickUpWeapon(){
		if (_rigidbody) {
			Destroy(_rigidbody);
			_rigidbody = null;
		}
		collider.enabled = false;
		animationSettings._animation.enabled = true;
		weaponVisuals.weaponRotate.enabled = false;
		weaponVisuals.weaponRendererTransform.localPosition = weaponRendererStartPosition;
		weaponVisuals.weaponRendererTransform.localRotation = weaponRendererStartRotation;
		readyToShoot = false;
		readyToPickUp = false;
		animationSettings._animation.Play (animationSettings.pickUpAnimationName);
		weaponVisuals.weaponRenderer.material = weaponVisuals.normalMaterial;
		// The collider's current local position is captured again so that a later throw-away
		// restores this held pose.
		colliderLocalPosition = physicalCollider.transform.localPosition;
		physicalCollider.enabled = true;
		cancelDisappear ();
		if (playPickupSound) {
			SoundPlayer.playCustomSound(pickupSound, _transform.position);
		}
		// Inverse of the 4/3, 4/3, 5/3 enlargement applied when the weapon is dropped.
		_transform.localScale = new Vector3 (_transform.localScale.x * 0.75f, _transform.localScale.y * 0.75f, _transform.localScale.z * 0.6f);
	}

	/// <summary>
	/// Examples: holding 5 and asked for 8, it returns 5, empties and removes itself; holding 10
	/// and asked for 4, it returns 4 and keeps 6. If it isn't ready to pick up, it returns 0.
	/// </summary>
	public int takeAmmoFromLayingWeapon(int ammoToGive, WeaponController wc){
		if (!readyToPickUp) {
			return 0;
		} else {
			if (currentAmmo <= ammoToGive) {
				ammoToGive = currentAmmo;
				currentAmmo = 0;
				readyToPickUp = false;
				collider.enabled = false;
				wc.disableWeaponToPickup(this);
				// Destruction waits one fixed timestep after the controller has been told to drop
				// this weapon as a pickup.
				Invoke ("destroySelf",Time.fixedDeltaTime);
				return ammoToGive;
			} else {
				currentAmmo = currentAmmo - ammoToGive;
				return ammoToGive;
			}
		}
	}
	public void destroySelf(){
		Destroy (gameObject);
	}
	/// <summary>
	/// Example: capacity 8, holding 6, adding 5 gives 11, which is clamped to 8 and sets fullAmmo.
	/// </summary>
	public void addAmmo(int ammoToGive){
		currentAmmo = currentAmmo + ammoToGive;
		if (currentAmmo >= weaponStats.ammoCapacity) {
			currentAmmo = weaponStats.ammoCapacity;
			fullAmmo = true;
		}
		if (playPickupAmmoSound) {
			SoundPlayer.playCustomSound(pickupAmmoSound, _transform.position);
		}
	}
	/// <summary>
	/// Keeps the world position and rotation across the reparent by saving them before the change
	/// and writing them back afterwards.
	/// </summary>
	public void setParent(Transform parent){
		Vector3 position=_transform.position;
		Quaternion rotation = _transform.rotation;
		
		_transform.parent = parent;
		_transform.position = position;
		_transform.rotation = rotation;
	}

	/// <summary>
	/// Only a hand weapon with a handBullet toggles that bullet's collider; all other weapons
	/// ignore these calls.
	/// </summary>
	public void activateBullet(){
		if (isHand && handBullet != null) {
			handBullet.enableCollider();
		}
	}
	public void desactivateBullet(){
		if (isHand && handBullet != null) {
			handBullet.disableCollider();
		}
	}
	/// <summary>
	/// A positive bullets value clears fullAmmo before StartInitialization, so the refill to
	/// capacity doesn't overwrite it. A timeToDie of zero or less schedules nothing, whereas
	/// invokeDisappear would remove the weapon at once.
	/// </summary>
	public void spawn(int bullets, float timeToDie){
		timeAfterSpawn = timeToDie;
		if (timeAfterSpawn > 0.0f) {
			invokeDisappear(timeAfterSpawn);
		}
		if (bullets > 0) {
			fullAmmo = false;
			currentAmmo = bullets;
		}
		StartInitialization ();
	}

	/// <summary>
	/// Non-positive times do nothing; otherwise shooting is blocked until weaponReadyAfterShot
	/// runs.
	/// </summary>
	public void disableShootFor(float timeToReenable){
		if (timeToReenable > 0.0f) {
			readyToShoot = false;
			Invoke("weaponReadyAfterShot",timeToReenable);
		}
	}
	
	[System.Serializable]
	public class WeaponVisuals{
		public SimpleRotate weaponRotate;
		public Transform weaponRendererTransform;
		public Material outlineMaterial;
		public Material normalMaterial;
		public Renderer weaponRenderer;
	}
}
