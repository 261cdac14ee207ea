/*
 * Spawns pooled objects through FastSpawnPool and shows short-lived effects. Each effect is
 * spawned at a point, turned to face a direction, optionally parented, and unspawned by a
 * coroutine after particleLifeTime. The hit-particle methods pass a check on the quality setting's
 * particle flag, while the destroyed-turret and muzzle-flash methods skip it. The flare checks the
 * quality's light and flare flags plus a random roll. Other code reaches it through the static
 * Instance, which Awake sets.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The game's front to the FastSpawn pool: pooled NPCs, weapons and bullets, and the hit particles,
/// muzzle flashes and flare lights, each unspawned after particleLifeTime.
/// </summary>
public class MyFastSpawn : MonoBehaviour {
	private static MyFastSpawn instance;

	/// <summary>
	/// Returns the instance Awake stored. When asked before that Awake has run, it searches the
	/// scene and caches what it finds; it stays null if no such component exists.
	/// </summary>
	public static MyFastSpawn Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType<MyFastSpawn>();
			}
			return instance;
		}
	}

	public FastSpawnObject glassParticle;
	public FastSpawnObject concreteParticle;
	public FastSpawnObject bloodParticle;
	public FastSpawnObject metalParticle;
	public FastSpawnObject plasticParticle;
	public FastSpawnObject electronicsParticle;
	public FastSpawnObject shieldParticle;
	public FastSpawnObject destroyedTurretParticle;
	public FastSpawnObject muzzleFlashParticle;
	public FastSpawnObject lightFlare;
	public float particleLifeTime = 1f;

	void Awake() {
		instance = this;
	}

	public FastSpawnObject SpawnObject(FastSpawnObject prefab, Vector3 position, Quaternion rotation) {
		return FastSpawnPool.Spawn(prefab, position, rotation);
	}

	public void UnspawnObject(FastSpawnObject spawned) {
		FastSpawnPool.Unspawn(spawned);
	}

	private void showEffect(FastSpawnObject prefab, Vector3 position, Vector3 direction, Transform parent) {
		if(prefab == null) {
			return;
		}
		// LookRotation needs a nonzero vector, so a zero direction falls back to the identity
		// rotation; the flare always passes zero.
		FastSpawnObject effect = SpawnObject(prefab, position, direction == Vector3.zero ? Quaternion.identity : Quaternion.LookRotation(direction));
		if(parent != null) {
			effect.transform.parent = parent;
		}
		// The unspawn coroutine runs on this component, so the effect returns to the pool only if
		// this object stays active until then.
		StartCoroutine(unspawnAfter(effect, particleLifeTime));
	}

	/// <summary>
	/// A hit's particle, shown when the quality allows particles.
	/// </summary>
	private void showHitParticle(FastSpawnObject prefab, Vector3 position, Vector3 direction, Transform parent) {
		if(QualityController.Instance.getParticlesEnabled()) {
			showEffect(prefab, position, direction, parent);
		}
	}

	private IEnumerator unspawnAfter(FastSpawnObject effect, float time) {
		// WaitForSeconds counts scaled time. At a time scale of 0.1, a particleLifeTime of 1 keeps
		// the effect about 10 real seconds, and while the time scale is 0 it stays indefinitely.
		yield return new WaitForSeconds(time);
		UnspawnObject(effect);
	}

	public void showGlassParticle(Vector3 hitPoint, Vector3 hitNormal, Transform spawnInThisObject) {
		showHitParticle(glassParticle, hitPoint, hitNormal, spawnInThisObject);
	}
	public void showConcreteParticle(Vector3 hitPoint, Vector3 hitNormal, Transform spawnInThisObject) {
		showHitParticle(concreteParticle, hitPoint, hitNormal, spawnInThisObject);
	}
	public void showBloodParticle(Vector3 hitPoint, Vector3 hitNormal, Transform spawnInThisObject) {
		showHitParticle(bloodParticle, hitPoint, hitNormal, spawnInThisObject);
	}
	public void showMetalParticle(Vector3 hitPoint, Vector3 hitNormal, Transform spawnInThisObject) {
		showHitParticle(metalParticle, hitPoint, hitNormal, spawnInThisObject);
	}
	public void showPlasticParticle(Vector3 hitPoint, Vector3 hitNormal, Transform spawnInThisObject) {
		showHitParticle(plasticParticle, hitPoint, hitNormal, spawnInThisObject);
	}
	public void showElectronicsParticle(Vector3 hitPoint, Vector3 hitNormal, Transform spawnInThisObject) {
		showHitParticle(electronicsParticle, hitPoint, hitNormal, spawnInThisObject);
	}
	public void showShieldParticle(Vector3 hitPoint, Vector3 hitNormal, Transform spawnInThisObject) {
		showHitParticle(shieldParticle, hitPoint, hitNormal, spawnInThisObject);
	}
	public void showDestroyedTurreyParticle(Vector3 hitPoint, Vector3 hitNormal, Transform spawnInThisObject) {
		showEffect(destroyedTurretParticle, hitPoint, hitNormal, spawnInThisObject);
	}
	public void showMuzzleFlashParticle(Vector3 position, Vector3 direction) {
		showEffect(muzzleFlashParticle, position, direction, null);
	}

	/// <summary>
	/// A flare light at the position, lit with the given probability when the quality allows the player's or
	/// an enemy's lights and its important or not important flares.
	/// </summary>
	public void showLightFlare(Vector3 position, Transform parent, LightController.FlareType type, bool important, float enabledProbability, bool playerAnimation) {
		QualityController quality = QualityController.Instance;
		bool lights = playerAnimation ? quality.getPlayerLightsEnabled() : quality.getEnemyLightsEnabled();
		bool flare = playerAnimation ? (important ? quality.getPlayerFlareImportant() : quality.getPlayerFlareNotImportant()) : (important ? quality.getEnemyFlareImportant() : quality.getEnemyFlareNotImportant());
		// Random.value lies in 0..1, so a probability of 0.3 skips the flare when the roll exceeds
		// 0.3, about 70% of calls, and a probability of 1 never skips it.
		if(!lights || !flare || lightFlare == null || Random.value > enabledProbability) {
			return;
		}
		showEffect(lightFlare, position, Vector3.zero, parent);
	}
}
