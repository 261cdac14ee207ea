/*
 * Base MonoBehaviour for weapons, holding ammo, the ready-to-shoot flag, stats, component
 * references and timed disappearance. StartInitialization caches components and applies the
 * quality and full-ammo rules. Start, subclasses and spawn all call it, so it can run more than
 * once, and each run refills ammo while fullAmmo is set. shoot uses up one round and clears
 * readyToShoot, which weaponReadyAfterShot sets again.
 */
using UnityEngine;

public class WeaponBase : MonoBehaviour {

	public WeaponStats weaponStats;
	public WeaponComponents weaponComponents;
	public bool infiniteAmmo = false;
	/// <summary>
	/// While true, StartInitialization sets currentAmmo to ammoCapacity.
	/// </summary>
	public bool fullAmmo = true;
	public int currentAmmo = 1;
	public bool readyToShoot = false;
	protected Rigidbody _rigidbody;
	protected Transform _transform;
	public bool lightEnabled;
	/// <summary>
	/// Lowest QualityController level at which lightEnabled may stay on.
	/// </summary>
	public int qualityRequiredForLight;
	protected SoundOnCollision collisionSoundPlayer;
	public AnimationSettings animationSettings;
	public SoundSerialized fireSound;
	public SoundSerialized fireSoundOnAnimation;
	public bool playShotSound = true;
	public bool playShotSoundOnAnimation = true;
	public bool shootingInvokedByAnimation = false;
	public SoundSpreadEmitter soundEmitter;
	public bool useBullet = true;
	protected int graphicsQuality;
	protected FastSpawnObject thisSpawnObject;
	// Use this for initialization
	void Start () {
		StartInitialization ();
		graphicsQuality = PrefsKeysMain.getQuality ();
	}

	public void StartInitialization(){
		if (thisSpawnObject == null) {
			thisSpawnObject = gameObject.GetComponent<FastSpawnObject>();
		}
		if (soundEmitter == null) {
			soundEmitter = gameObject.GetComponent<SoundSpreadEmitter>();
		}
		// Once the light is turned off here, nothing in this class turns it back on.
		if (lightEnabled) {
			if (QualityController.Instance.QualityLevel < qualityRequiredForLight) {
				lightEnabled = false;
			}
		}
		if (fullAmmo) {
			currentAmmo = weaponStats.ammoCapacity;
		}
		collisionSoundPlayer = GetComponent<SoundOnCollision> ();
		_rigidbody = GetComponent<Rigidbody> ();
		_transform = GetComponent<Transform> ();
	}

	public void weaponReadyAfterShot(){
		// Sets readyToShoot again when the count isn't negative or ammo is infinite.
		if (currentAmmo >= 0 || infiniteAmmo) {
			readyToShoot = true;
		}
	}

	/// <summary>
	/// Example: at 1 round and ready, the count drops to 0 and it returns true; the next call
	/// returns false and reports 0. Infinite ammo never decrements.
	/// </summary>
	public virtual bool shoot(out ShotResponse response){

		response = new ShotResponse ();
		response.barrels = weaponComponents.Barrels;
		response.weaponPower = weaponStats.weaponPower;
		response.bullet = weaponComponents.Bullet;
		response.ammo = currentAmmo;
		response.weaponSpread = weaponStats.spread;
		response.bulletLightEnabled = lightEnabled;
		response.animationTimeChangeDuration = 0.0f;
		response.soundRange = weaponStats.soundRange;
		if (readyToShoot) {
			if (currentAmmo > 0 || infiniteAmmo) {
				if (!infiniteAmmo) {
					currentAmmo--;
				}
				readyToShoot = false;
				response.ammo = currentAmmo;
				if (weaponStats.useMuzzleFlash) {
					VisualEffectsSingleton.Instance.showMuzzleFlash(response.barrels[0].transform.position, response.barrels[0].transform.forward);
				}
				return true;
			}
		}
		if (currentAmmo <= 0) {
			response.ammo = currentAmmo;
		}
		return false;
	}

	public void attachEmitter(SoundSpreadEmitter emitter){
		soundEmitter = emitter;
	}

	/// <summary>
	/// Zero or negative times remove the weapon immediately instead of scheduling it.
	/// </summary>
	public void invokeDisappear(float timeToDisappear){
		if (timeToDisappear > 0.0f) {
			Invoke ("disappear", timeToDisappear);
		} else {
			disappear();
		}
	}
	public void cancelDisappear(){
		CancelInvoke ("disappear");
	}
	/// <summary>
	/// Pooled weapons return to MyFastSpawn; weapons outside the pool are destroyed.
	/// </summary>
	public void disappear(){
		if (thisSpawnObject != null) {
			MyFastSpawn.Instance.UnspawnObject(thisSpawnObject);
		} else {
			Destroy(gameObject);
		}
	}
	public void stopShooting(){
		// Cancels every pending Invoke on this component, including disappear and
		// weaponReadyAfterShot.
		CancelInvoke ();
	}
	[System.Serializable]
	public class AnimationSettings{
		public Animation _animation;
		public string shootAnimationName;
		public string pickUpAnimationName;
		public float animationTimeChangeDuration;
	}

	[System.Serializable]
	public class WeaponStats{
		public float weaponPower = 6.0f;
		public int ammoCapacity = 8;
		public bool useMuzzleFlash = false;
		public bool muzzleFlashForSingleBullet = false;
		/// <summary>
		/// The editor slider limits spread to between 0 and 0.2.
		/// </summary>
		[Range(0.0f, 0.2f)]
		public float spread = 0.0f;
		public bool useFlare = true;
		public LightController.FlareType flareType = LightController.FlareType.conventional;
		public float flarePositionFromBarrel = 0.25f;
		public float flareProbability = 0.5f;
		public float timeToShootAfterAnimation = 0.0f;
		public float timeToThrowAwayAfterAnimation = 0.0f;
		public float soundRange = 10.0f;
		public float aimingRange = 100.0f;
	}
	[System.Serializable]
	public class WeaponComponents{
		public Transform[] Barrels;
		public FastSpawnObject Bullet;
		public BulletStats bulletStats;
		public float timeBetweenShotsInASerie = 0.0f;
		public int bulletsFiredPerAnimationEvent = 1;
	}
}
