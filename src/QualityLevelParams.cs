/*
 * Holds the per-level switches that QualityController returns from its getters. It adds lights,
 * flares, muzzle flashes, spawner effects, decals, particles and motion blur to the base fields,
 * and the initialisers set the defaults for new inspector entries.
 */
using UnityEngine;

[System.Serializable]
public class QualityLevelParams : QualityLevelParamsBase {

    public bool enemyLightsEnabled;
    public bool playerLightsEnabled;
    public bool decalEnabled = true;
    public bool particleEnabled = true;
    
    public int maximumLights;

    public bool playerFlareImportant;
    public bool playerFlareNotImportant = true;
    public bool playerMuzzleFlash = true;

    public bool enemyFlareImportant;
    public bool enemyFlareNotImportant;
    public bool enemyMuzzleFlash = true;

    public bool spawnLightImportantEnabled;
    public bool spawnLightNotImportantEnabled;
    public bool spawnParticleEnabled;

    public bool motionBlur;

}
