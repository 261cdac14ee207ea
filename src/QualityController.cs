/*
 * Reads the saved quality level, reconciles it with the engine's own level, and serves that
 * level's QualityLevelParams entry to other code. Awake loads the level through the Instance
 * singleton, which sets the frame rate, fog and skybox. Cameras then call setUpCameraDistances for
 * the far clip plane, per-layer culling and clear flags. The getters use qualityLevel as an index,
 * so they are only meaningful after loadQuality has run. When no entry exists for the level they
 * fall back to false, zero or a 5-second load time.
 */
using UnityEngine;
using System.Collections.Generic;

public class QualityController : MonoBehaviour {

    private static QualityController instance;

    /// <summary>
    /// Index into the active params list; only loadQuality sets it.
    /// </summary>
    private int qualityLevel;

    /// <summary>
    /// Lines up with each level's cullingDistances: mask i picks the layers that get distance i.
    /// </summary>
    public List<LayerMask> qualityCullingMasks;

    public QualityPlatformLevel iosSettings;
    public QualityPlatformLevel androidSettings;
    public QualityPlatformLevel otherSettings;

    /// <summary>
    /// Name of a Material under a Resources folder called Skyboxes, loaded when a level uses a
    /// cubemap.
    /// </summary>
    public string skyboxName;
    
    public Color backgroundColor;

    /// <summary>
    /// Goes through Instance rather than this, so the controller found by name is the one that gets
    /// loaded.
    /// </summary>
    private void Awake() {
		Instance.loadQuality();		
	}
	
	public static QualityController Instance {

        get {

            if (instance == null)
            {
                // Looks up a scene object by exact name. An existing QualityController on it is
                // reused, otherwise one is added, and if there is no such object a new one is
                // created.
                var go = GameObject.Find("QualityController");


                if (go != null)
                {
                    var controller_ = go.GetComponent<QualityController>();

                    if (controller_ != null)
                    {
                        instance = controller_;
                    }
                    else
                    {
                        controller_ = go.AddComponent<QualityController>();
                        instance = controller_;
                    }
                }
                else
                {
                    go = new GameObject("QualityController");
                    instance = go.AddComponent<QualityController>();
                }
            }
            return instance;
        }
    }
    
    private List<QualityLevelParams> ActiveListOfLevelParams {

        get {

            // The list always comes from androidSettings, whatever the platform.
            var settings = androidSettings;

            return settings.platformSettings;
        }
    }

    public bool getShadowsEnabled() {
        // Every getter shares this guard: a null list, or a level at or past the end (for example
        // level 3 with three entries), returns the default.
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return false;
        }

		return ActiveListOfLevelParams[qualityLevel].shadowsEnabled;
	}

    public bool getBlobShadowsEnabled() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return false;
        }

		return ActiveListOfLevelParams[qualityLevel].blobShadowsEnabled;
	}

    public bool getEnemyLightsEnabled() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return false;
        }

		return ActiveListOfLevelParams[qualityLevel].enemyLightsEnabled;
	}

    public bool getPlayerLightsEnabled() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return false;
        }

		return ActiveListOfLevelParams[qualityLevel].playerLightsEnabled;
	}

    public bool getDecalsEnabled() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return false;
        }

		return ActiveListOfLevelParams[qualityLevel].decalEnabled;
	}

    public bool getParticlesEnabled() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return false;
        }

		return ActiveListOfLevelParams[qualityLevel].particleEnabled;
	}

    public int getLightsCount() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return 0;
        }

		return ActiveListOfLevelParams[qualityLevel].maximumLights;
	}

    public bool getPlayerFlareImportant() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return false;
        }

		return ActiveListOfLevelParams[qualityLevel].playerFlareImportant;
	}

    public bool getPlayerFlareNotImportant() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return false;
        }

		return ActiveListOfLevelParams[qualityLevel].playerFlareNotImportant;
	}

    public bool getPlayerMuzzleFlash() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return false;
        }

		return ActiveListOfLevelParams[qualityLevel].playerMuzzleFlash;
	}

    public bool getEnemyFlareImportant() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return false;
        }

		return ActiveListOfLevelParams[qualityLevel].enemyFlareImportant;
	}

    public bool getEnemyFlareNotImportant() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return false;
        }

		return ActiveListOfLevelParams[qualityLevel].enemyFlareNotImportant;
	}

    public bool getEnemyMuzzleFlash() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return false;
        }

		return ActiveListOfLevelParams[qualityLevel].enemyMuzzleFlash;
	}

    public bool getSpawnerLightImportant() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return false;
        }

		return ActiveListOfLevelParams[qualityLevel].spawnLightImportantEnabled;
	}

    public bool getSpawnerLightNotImportant() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return false;
        }

		return ActiveListOfLevelParams[qualityLevel].spawnLightNotImportantEnabled;
	}

    public bool getSpawnerParticles() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return false;
        }

		return ActiveListOfLevelParams[qualityLevel].spawnParticleEnabled;
	}

    public bool getMotionBlur() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return false;
        }

		return ActiveListOfLevelParams[qualityLevel].motionBlur;
        
    }

    public float getTimeToLaunchGame() {
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            // Falls back to a 5-second load time when no entry exists.
            return 5f;
        }

		return ActiveListOfLevelParams[qualityLevel].sceneLoadTime;
	}

    /// <summary>
    /// Writes one level's fog and skybox into RenderSettings. loadQuality calls it, and it also
    /// accepts any params passed in directly.
    /// </summary>
    public void setQualityParams(QualityLevelParams paramz) {
        RenderSettings.fog = paramz.fogEnabled;
        if (paramz.fogEnabled) {
            // The fog colour is fixed at dark blue (0, 0.08, 0.16) for every level.
            RenderSettings.fogColor = new Color(0f, 80f/1000f, 160f/1000f);
            // A density of zero keeps whatever density RenderSettings already had.
            if (paramz.fogDensity != 0f) {
                RenderSettings.fogDensity = paramz.fogDensity;
            }

            RenderSettings.fogStartDistance = paramz.fogStart;
            RenderSettings.fogEndDistance = paramz.fogEnd;
        }


        if (paramz.useCubemap) {
            // The as cast gives null when nothing is found or the asset is not a Material, which
            // leaves no skybox.
            Material mat = Resources.Load("Skyboxes/" + skyboxName) as Material;
            RenderSettings.skybox = mat;
        }
        else {
            RenderSettings.skybox = null;
        }
    }

    public void setUpCameraDistances(Camera cam) {
        // Indexes the entry without the getters' guard, so loadQuality must have left a valid
        // qualityLevel.
        QualityLevelParams active = ActiveListOfLevelParams[qualityLevel];
        cam.farClipPlane = active.cameraDistance;
        int qualityMasks = qualityCullingMasks.Count;
        // With no masks the method stops after the far clip plane, so the background colour, clear
        // flags and layer distances stay as they were.
        if (qualityMasks < 1) {
            return;
        }

        // One slot per Unity layer; a layer left at zero uses the far clip plane.
        float[] distances = new float[32];
        for (int i = 0; i < qualityMasks; i++) {
			for (int k = 0; k < 32; k++) {
                // The LayerMask converts to int. A layer in several masks keeps the last mask's
                // distance, so layer 8 in masks 0 and 2 gets cullingDistances[2]. Each mask index
                // also needs a matching entry in cullingDistances.
                if (((1 << k) & qualityCullingMasks[i]) != 0) {
                    distances[k] = active.cullingDistances[i];
                }

            }
        }

        cam.backgroundColor = backgroundColor;
        // The clear flags follow the same useCubemap flag that setQualityParams uses for the
        // skybox.
        if (active.useCubemap) {
			cam.clearFlags = CameraClearFlags.Skybox;
        }
        else {
			cam.clearFlags = CameraClearFlags.SolidColor;
        }

        cam.layerCullDistances = distances;
    }

    public void loadQuality() {
		qualityLevel = PrefsKeysMain.getQuality(0);

		// When the saved level disagrees with QualitySettings, the engine's level wins and a
		// warning is logged.
		if (qualityLevel != QualitySettings.GetQualityLevel()) {
			Debug.LogWarning("QualityController : quality settings don't match player prefs");
			qualityLevel = QualitySettings.GetQualityLevel();
		}


        // With no entry for the level, frame rate and render settings are left untouched, as the
        // getters give false past the list's end.
        if (ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel) {
            return;
        }

		// Level 0 targets 30 frames per second and every other level targets 60. This runs only
		// when the level has an entry.
		if (qualityLevel == 0) {
			Application.targetFrameRate = 30;
		}
		else {
			Application.targetFrameRate = 60;
		}

        setQualityParams(ActiveListOfLevelParams[qualityLevel]);
    }


    public int QualityLevel {

        get {
            return qualityLevel;
        }

    }
    
}
