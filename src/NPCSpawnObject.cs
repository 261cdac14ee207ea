/*
 * Builds one NPC from a chosen source and applies inspector or preset overrides to its components
 * before returning it. correctValuesFromPresset copies an NPCSpawnPreset into these fields and
 * switches on the life, speed and shooting overrides, so it has to run before spawning for the
 * preset to take effect. spawnObject picks the source, places and parents the object, retags its
 * colliders, writes the enabled overrides into NPC_AI and its combat part, calls
 * refreshDataAfterSpawn, optionally changes state, and finally sets the death material on
 * NPCDeath. Each override group is guarded by its own flag or by a null or empty check, so unset
 * fields leave the prefab's values in place.
 */
using UnityEngine;

[System.Serializable]
public class NPCSpawnObject
{
    /// <summary>
    /// Source candidates, tried in declaration order: the fast-spawn pool prefab first, then a
    /// plain prefab to instantiate, then an object already in the scene that is used as it is.
    /// </summary>
    public FastSpawnObject	npcFastSpawnPrefab;
	public Object					npcSpawnPrefab;
	public GameObject				npcSpawnObject;

    public Transform spawnTransform;
    public Transform parentTransform;

    public bool overrideDetectionBehaviour;
    public NPCDetectionBehaviour detectionBehaviour;
    
    public bool overrideCombatStats;
    public CombatStatsSerializable combatStats;
    
    public NPC_AI.AiState state;

    public FastSpawnObject weaponFastSpawnObject;
    public Object weaponObject;
    
    public Material material;
    public Material deadMaterial;

    public StuffLeftBehind weaponLeftAfterDeath;
    public bool overrideLife;
    public int life;
    
    public bool overrideShooting;
    
    public float minTimeBetweenShots;
    public float maxTimeBetweenShots;

    public bool overrideSpeed;
    public float speed;
    public float turnSpeed;

    public string idleShootingAnimation;
    public string idleSingleShootingAnimation;
    public string idleBetweenShotsAnimation;

    public bool overridePaths;    
    public FakeTweenPath tweenPath;
    public FakeTweenPath strafePath;

    /// <summary>
    /// The strafe speed values are factors of the AI's speed, not absolute speeds, while the two
    /// distances are copied as they are.
    /// </summary>
    public bool overrideStrafe = true;
    public float strafeMaxSpeedFactor = 0.9f;
    public float strafeMinSpeedFactor = 0.4f;
    public float strafeSideDistance = 2.5f;
    public float strafeFrontDistance = 1.0f;
    public bool isStrafeSpeedRandom = true;

    /// <summary>
    /// Multipliers of the overridden speed and turn speed for free roaming, used only when
    /// overrideSpeed is set; a negative value leaves the prefab's free-roam value unchanged.
    /// </summary>
    public float				freeroamSpeedFactor		= 0.5f;
	public float				freeroamTurnSpeedFactor	= 0.7f;

    public System.Collections.Generic.List<NPCStateOverrideData> statesToOverride;

    public bool overrideTags;
    public string newTag = string.Empty;

    /// <summary>
    /// Expects a preset that setPresetValues has already filled, otherwise its getters return the
    /// class defaults. Life, speed and shooting overrides are forced on, while the tag override is
    /// turned on only for a non-empty preset tag, so an earlier tag setting survives an empty one.
    /// </summary>
    public void correctValuesFromPresset(NPCSpawnPreset preset)
    {
		StaticHelpers.Log ("CorrectValuesFromPreset");
		material = preset.MaterialOfNPC;
        deadMaterial = preset.MaterialOfDeadNPC;
        
        life = preset.Life;
        overrideLife = true;

        overrideSpeed = true;
        speed = preset.Speed;
        turnSpeed = preset.TurnSpeed;

        minTimeBetweenShots = preset.MinTimeBetweenShots;
        maxTimeBetweenShots = preset.MaxTimeBetweenShots;
        isStrafeSpeedRandom = preset.IsStrafeSpeedRandom;
        overrideShooting = true;

        weaponFastSpawnObject = preset.WeaponHeld;
        idleSingleShootingAnimation = preset.IdleShootingSingleClipName;
        idleBetweenShotsAnimation = preset.IdleBetweenShotsAnimation;
        idleShootingAnimation = preset.IdleShootingAnimation;

        if (preset.NewTag != string.Empty)
        {
            newTag = preset.NewTag;
            overrideTags = true;
        }

        // Writes into the existing weaponLeftAfterDeath object field by field instead of replacing
        // it, so that object has to exist here.
        weaponLeftAfterDeath.weaponThorwAwayFastPrefab = preset.WeaponLeftAfterDeath;
        weaponLeftAfterDeath.leaveWeaponProbability = preset.leaveWeaponProbability;
        weaponLeftAfterDeath.ammoToLeave = preset.leaveWeaponAmmo;
    }

    /// <summary>
    /// Uses the spawn and parent transforms assigned in the inspector.
    /// </summary>
    public GameObject spawnObject()
    {
        return spawnObject(spawnTransform, parentTransform);
    }

	/// <summary>
	/// Returns null when no source is set; spawnTransform_ supplies position and rotation only to
	/// the two prefab branches.
	/// </summary>
	public GameObject spawnObject(Transform spawnTransform_, Transform parentTransform_)
    {
        GameObject objectSpawned;

		StaticHelpers.Log ("SpawnObject");

        if (npcFastSpawnPrefab != null)
        {
			objectSpawned = MyFastSpawn.Instance.SpawnObject(npcFastSpawnPrefab, spawnTransform_.position, spawnTransform_.rotation).gameObject;
        }
		else if (npcSpawnPrefab != null)
		{
			objectSpawned = Object.Instantiate(npcSpawnPrefab, spawnTransform_.position, spawnTransform_.rotation) as GameObject;
		}
        else if (npcSpawnObject != null)
        {
			// The existing object is neither moved nor rotated to spawnTransform_.
			objectSpawned = npcSpawnObject;
        }
        else
        {
	     	objectSpawned = null;
        }

        // With no source set nothing is spawned.
        if (objectSpawned == null)
        {
            return null;
        }
        var spawnedTransform = objectSpawned.transform;

		if (parentTransform_ != null)
        {
			// Assigning Transform.parent keeps the world position, so the object stays at the
			// spawn point.
			spawnedTransform.parent = parentTransform_;
        }

        if (overrideTags)
        {
            // Without includeInactive, colliders on inactive children are skipped and keep their
            // tags.
            Collider[] colliders = objectSpawned.GetComponentsInChildren<Collider>();

            if (colliders != null && colliders.Length > 0)
            {
                for (int i = 0; i < colliders.Length; ++i)
                {
                    colliders[i].tag = newTag;
                }
            }

           
        }

        var aiScript = objectSpawned.GetComponent<NPC_AI>();
        if (aiScript != null)
        {
            if (overrideSpeed)
            {
                aiScript.speed = speed;
                aiScript.turnSpeed = turnSpeed;

                // Example: speed 2 with factor 0.5 gives a free-roam speed of 1.
                if (freeroamSpeedFactor >= 0)
                {
                    aiScript.freeroamStats.speed = aiScript.speed * freeroamSpeedFactor;
                }
                if (freeroamTurnSpeedFactor >= 0)
                {
                    aiScript.freeroamStats.turnSpeed = aiScript.turnSpeed * freeroamTurnSpeedFactor;
                }
                
            }

            if (overrideStrafe)
            {
                aiScript.strafeStats.isSpeedRandom = isStrafeSpeedRandom;

                // Based on aiScript.speed, which is the overridden speed only when overrideSpeed
                // is set and otherwise the prefab's.
                aiScript.strafeStats.minSpeed = strafeMinSpeedFactor * aiScript.speed;
                aiScript.strafeStats.maxSpeed = strafeMaxSpeedFactor * aiScript.speed;

                // A fixed speed uses the midpoint: speed 2 with factors 0.4 and 0.9 gives 0.8 and
                // 1.8, so both become 1.3.
                if (!isStrafeSpeedRandom)
                {
                    aiScript.strafeStats.minSpeed = (aiScript.strafeStats.minSpeed + aiScript.strafeStats.maxSpeed) / 2.0f;
                    aiScript.strafeStats.maxSpeed = aiScript.strafeStats.minSpeed;
                }

                aiScript.strafeStats.strafeMaxDistanceForward = strafeFrontDistance;
                aiScript.strafeStats.strafeMaxDistanceSide = strafeSideDistance;
            }

            if (statesToOverride != null && statesToOverride.Count > 0)
            {
                // Each entry goes to overrideStateData in list order.
                for (int i = 0; i < statesToOverride.Count; ++i)
                {
                    aiScript.overrideStateData(statesToOverride[i]);
                }
            }

            // Null or empty names keep the prefab's animation.
            if (idleShootingAnimation != null && idleShootingAnimation != string.Empty)
            {
                aiScript.idleStats.combatStats.shootingAnimation.STATE_ANIMATION_NAME = idleShootingAnimation;
            }

            if (idleSingleShootingAnimation != null && idleSingleShootingAnimation != string.Empty)
            {
                aiScript.idleStats.combatStats.shootingSeparateAnimation.STATE_ANIMATION_NAME = idleSingleShootingAnimation;
            }

            if (idleBetweenShotsAnimation != null && idleBetweenShotsAnimation != string.Empty)
            {
                aiScript.idleStats.combatStats.animationBetweenShots.STATE_ANIMATION_NAME = idleBetweenShotsAnimation;
            }
            


            if (overrideDetectionBehaviour)
            {
                aiScript.defaultDetectionBehaviour = detectionBehaviour;
            }

			if (aiScript.combatAI != null)
            {
                // Each weapon field triggers attachWeapon right after it is set, so with both set
                // attachWeapon runs twice and the plain prefab is set last.
                if (weaponFastSpawnObject != null)
                {
                    aiScript.combatAI.weaponFastPrefab = weaponFastSpawnObject;
                    aiScript.CombatAI.attachWeapon();
                }

                if (weaponObject != null)
                {
                    aiScript.CombatAI.weaponPrefab = weaponObject;
                    aiScript.CombatAI.attachWeapon();
                }

                
                // The prefab's drop position is read first and written back, so every other drop
                // setting comes from this spawn object while the drop point stays the prefab's.
                var position = aiScript.combatAI.weaponLeftAfterDeath.dropPosition;
                aiScript.combatAI.weaponLeftAfterDeath = weaponLeftAfterDeath;
                aiScript.combatAI.weaponLeftAfterDeath.dropPosition = position;
                
                if (overrideCombatStats && aiScript.combatAI.stats != null)
                {
                    aiScript.combatAI.stats.Stats = combatStats;
                }
            }

            if (material != null)
            {
                aiScript.setMaterial(material);
            }

            if (overrideShooting)
            {
                aiScript.CombatAI.stats.minTimeBetweenShooting = minTimeBetweenShots;
                aiScript.CombatAI.stats.maxTimeBetweenShooting = maxTimeBetweenShots;
            }

            if (overrideLife)
            {
                // Sets both maximum and current life so the NPC starts at full health.
                aiScript.CombatAI.stats.maxLife = life;
                aiScript.CombatAI.stats.currentLife = life;
            }

            if (overridePaths)
            {
                aiScript.tweenStats.fakePath = tweenPath;
                aiScript.strafeStats.strafePath = strafePath;
            }

            // Runs after every override has been written and before the state change.
            aiScript.refreshDataAfterSpawn();
            // None keeps the state the AI is already in.
            if (state != NPC_AI.AiState.None)
            {
                aiScript.changeState(state);
            }
        }

        var deathScript = objectSpawned.GetComponent<NPCDeath>();
        if (deathScript != null)
        {
            // Replaced only when a death material is set; otherwise NPCDeath keeps its own.
            if (deadMaterial != null)
            {
                deathScript.deathMaterial = deadMaterial;
            }
        }

        return objectSpawned;
    }
}
