/*
 * Scene-wide entry point for hit decals and particle effects. Awake stores this object in a static
 * field that Instance returns, so Instance is null before Awake runs and refers to the last object
 * awakened if there are several. Decal methods draw onto one shared FastDecalsAtlasRenderer using
 * an atlas index chosen at random from a range per surface type. Particle, muzzle-flash and flare
 * methods pass their arguments on to MyFastSpawn.Instance.
 */
using System;
using UnityEngine;

public class VisualEffectsSingleton : MonoBehaviour {

	/// <summary>
	/// Each START/END pair gives the min and max passed to Random.Range when picking the atlas item
	/// for one surface type.
	/// </summary>
	private const int WALL_HOLES_START = 0;
	private const int WALL_HOLES_END = 3;
	private const int GLASS_HOLES_START = 4;
	private const int GLASS_HOLES_END = 6;
	private const int METAL_HOLES_START = 7;
	private const int METAL_HOLES_END = 11;
	private const int PLASTIC_HOLES_START = 12;
	private const int PLASTIC_HOLES_END = 14;
	
	private static VisualEffectsSingleton instance;
	public FastDecalsAtlasRenderer mAtlasRenderer;
	
	private int mDecalCount;
	
	/// <summary>
	/// mAtlasRenderer and its atlas must be assigned before Awake, since its item count is read
	/// here.
	/// </summary>
	void Awake () {
		instance = this;
		mDecalCount = mAtlasRenderer.atlas.atlasItems.Length;
	}
	
	public static VisualEffectsSingleton Instance
	{
		get{ return instance; }
	}
	
	/// <summary>
	/// The point is lifted 0.001 along the normal to sit just off the surface, and the size is
	/// randomised: a size of 0.2 draws at between 0.1 and 0.3.
	/// </summary>
	public void SpawnGlassDecal (Vector3 hitPoint, Vector3 hitNormal, float size) {
		mAtlasRenderer.DrawDecal (hitPoint+hitNormal*0.001f, UnityEngine.Random.Range(size*0.5f,size*1.5f), UnityEngine.Random.Range(GLASS_HOLES_START, GLASS_HOLES_END), hitNormal);
	}
	
	public void SpawnWallDecal (Vector3 hitPoint, Vector3 hitNormal, float size) {
		mAtlasRenderer.DrawDecal (hitPoint+hitNormal*0.001f, UnityEngine.Random.Range(size*0.5f,size*1.5f), UnityEngine.Random.Range(WALL_HOLES_START, WALL_HOLES_END), hitNormal);
	}
	
	public void SpawnMetalDecal (Vector3 hitPoint, Vector3 hitNormal, float size) {
		mAtlasRenderer.DrawDecal (hitPoint+hitNormal*0.001f, UnityEngine.Random.Range(size*0.5f,size*1.5f), UnityEngine.Random.Range(METAL_HOLES_START, METAL_HOLES_END), hitNormal);
	}
	
	public void SpawnPlasticDecal (Vector3 hitPoint, Vector3 hitNormal, float size) {
		mAtlasRenderer.DrawDecal (hitPoint+hitNormal*0.001f, UnityEngine.Random.Range(size*0.5f,size*1.5f), UnityEngine.Random.Range(PLASTIC_HOLES_START, PLASTIC_HOLES_END), hitNormal);
	}
	/// <summary>
	/// Particles are parented under spawnInThisObject when one is given, so they follow a moving
	/// hit target.
	/// </summary>
	public void showGlassParticle(Vector3 hitPoint, Vector3 hitNormal, Transform spawnInThisObject = null){
		MyFastSpawn.Instance.showGlassParticle (hitPoint, hitNormal, spawnInThisObject);
	}
	public void showConcreteParticle(Vector3 hitPoint, Vector3 hitNormal, Transform spawnInThisObject = null){
		MyFastSpawn.Instance.showConcreteParticle (hitPoint, hitNormal, spawnInThisObject);
	}
	public void showBloodParticle(Vector3 hitPoint, Vector3 hitNormal, Transform spawnInThisObject = null){
		MyFastSpawn.Instance.showBloodParticle (hitPoint, hitNormal, spawnInThisObject);
	}
	public void showMetalParticle(Vector3 hitPoint, Vector3 hitNormal, Transform spawnInThisObject = null){
		MyFastSpawn.Instance.showMetalParticle (hitPoint, hitNormal, spawnInThisObject);
	}
	public void showPlasticParticle(Vector3 hitPoint, Vector3 hitNormal, Transform spawnInThisObject = null){
		MyFastSpawn.Instance.showPlasticParticle (hitPoint, hitNormal, spawnInThisObject);
	}
	public void showElectronicsParticle(Vector3 hitPoint, Vector3 hitNormal, Transform spawnInThisObject = null){
		MyFastSpawn.Instance.showElectronicsParticle (hitPoint, hitNormal, spawnInThisObject);
	}
	public void showShieldParticle(Vector3 hitPoint, Vector3 hitNormal, Transform spawnInThisObject = null){
		MyFastSpawn.Instance.showShieldParticle (hitPoint, hitNormal, spawnInThisObject);
	}
	/// <summary>
	/// Callers pass a barrel position and its forward direction in the hitPoint and hitNormal
	/// parameters.
	/// </summary>
	public void showMuzzleFlash(Vector3 hitPoint, Vector3 hitNormal){
		MyFastSpawn.Instance.showMuzzleFlashParticle (hitPoint, hitNormal);
	}
	public void showDestroyedTurretParticle(Vector3 hitPoint, Vector3 hitNormal, Transform spawnInThisObject = null){
		MyFastSpawn.Instance.showDestroyedTurreyParticle (hitPoint, hitNormal, spawnInThisObject);
	}
	/// <summary>
	/// flareType moves ahead of flareImportant in the forwarded call; the MyFastSpawn method takes
	/// them in the other order.
	/// </summary>
	public void showConventionalFlare(Vector3 position, Transform spawnInThisObject = null, bool flareImportant = false, LightController.FlareType flareType = LightController.FlareType.conventional, float flareEnabledProbability = 1.0f, bool playerAnimation = true){
		MyFastSpawn.Instance.showLightFlare (position, spawnInThisObject, flareType, flareImportant, flareEnabledProbability, playerAnimation);
	}
}
