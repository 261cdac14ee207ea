/*
 * Turns two inspector choices, a type tier and a weapon, into concrete NPC settings.
 * setPresetValues reads weapon prefabs and materials from the NPCController singleton and fills
 * speed, turn speed, life, strafe randomness, shot intervals and an optional tag; the getters then
 * expose these to NPCSpawnObject.correctValuesFromPresset. Until setPresetValues runs, the getters
 * return the field defaults and both weapon getters return null.
 */
using UnityEngine;

[System.Serializable]
public class NPCSpawnPreset
{

    /// <summary>
    /// None has no case in setPresetValues, so it keeps the defaults: speed 1, turn speed 5, life
    /// 1, shots every 5 to 10 seconds and no materials.
    /// </summary>
    public enum Type
    {
        None,
        White,
        Black,
        Red,
        Reflective
    }

    /// <summary>
    /// With None no weapon prefab is looked up, so WeaponHeld stays as it was, and the per-type
    /// shot intervals are not applied.
    /// </summary>
    public enum Weapon
    {
        None,
        LaserRifle,
        Laser,
        LaserAutomatic,
        Shotgun
    }

    public Type type;
    public Weapon weaponType;


	private FastSpawnObject weaponHeld;
	private FastSpawnObject weaponLeftAfterDeath;
    /// <summary>
    /// When set, the weapon dropped on death is the player laser rifle whatever weaponType is, None
    /// included.
    /// </summary>
    public bool leaveLaserRifleInsteadOfPrimary = false;
    /// <summary>
    /// Copied by correctValuesFromPresset into the spawn object's drop settings together with
    /// leaveWeaponAmmo.
    /// </summary>
    public float leaveWeaponProbability;
    public int leaveWeaponAmmo;

    public float MinTimeBetweenShots { get { return minTimeBetweenShots; } }
    public float MaxTimeBetweenShots { get { return maxTimeBetweenShots; } }
    public float Speed { get { return speed; } }
    public float TurnSpeed { get { return turnSpeed; } }
    public int Life { get { return life; } }

    public FastSpawnObject WeaponHeld { get { return weaponHeld; } }
    public Material MaterialOfNPC { get { return materialOfNPC; } }
    public bool IsStrafeSpeedRandom { get { return isStrafeSpeedRandom; } }

    public string IdleShootingSingleClipName { get { return idleShootingSingleClipName; } }
	public string IdleShootingAnimation { get { return idleShootingAnimation; } }
	public string IdleBetweenShotsAnimation { get { return idleBetweenShotsAnimation; } }

	public string NewTag { get { return newTag; } }

	public FastSpawnObject WeaponLeftAfterDeath { get { return weaponLeftAfterDeath; } }
	public Material MaterialOfDeadNPC { get { return materialOfDeadNPC; } }

	/// <summary>
	/// Defaults used when the type is None or setPresetValues has not been called.
	/// </summary>
	private float minTimeBetweenShots =5.0f;
    private float maxTimeBetweenShots = 10.0f;
    private float speed = 1.0f;
    private float turnSpeed = 5.0f;
    private int life = 1;
    private Material materialOfNPC;
    private Material materialOfDeadNPC;
    private bool isStrafeSpeedRandom = true;

    /// <summary>
    /// Both shooting names start out equal; only LaserAutomatic changes the single-shot clip.
    /// </summary>
    private string idleShootingSingleClipName = "shootingSingle";
	private string idleShootingAnimation = "shootingSingle";
	private string idleBetweenShotsAnimation = "idleWGun";

	private string newTag = string.Empty;

    /// <summary>
    /// Fields a branch does not touch keep their current values, so a second call after changing
    /// the enums can carry values over from the first; for example the single-shot clip stays
    /// rapidShootingSingle after switching away from LaserAutomatic.
    /// </summary>
    public void setPresetValues()
    {
        switch (weaponType)
        {
            case Weapon.Laser:
                weaponHeld = NPCController.Instance.laser;
                weaponLeftAfterDeath = NPCController.Instance.playerLaser;
                break;
            case Weapon.LaserAutomatic:
                idleShootingSingleClipName = "rapidShootingSingle";
                weaponHeld = NPCController.Instance.laserAutomatic;
                weaponLeftAfterDeath = NPCController.Instance.playerLaserAutomatic;
                break;
            case Weapon.LaserRifle:
                weaponHeld = NPCController.Instance.laserRifle;
                weaponLeftAfterDeath = NPCController.Instance.playerLaserRifle;
                break;
            case Weapon.Shotgun:
                weaponHeld = NPCController.Instance.shotgun;
                weaponLeftAfterDeath = NPCController.Instance.playerShotgun;
                break;
            
        }

        // Runs after the weapon switch so it takes precedence over the drop chosen there.
        if (leaveLaserRifleInsteadOfPrimary)
        {
            weaponLeftAfterDeath = NPCController.Instance.playerLaserRifle;
        }

        // Tiers rise in speed and life: White 0.5 with 1 life, Black 0.8 with 3, Red 1.1 with 8,
        // Reflective 1.6 with 14, while shot intervals shrink in the same order.
        switch (type)
        {
            case Type.White:
                speed = 0.5f;
                turnSpeed = 4.0f;
                life = 1;
                materialOfNPC = NPCController.Instance.whiteMaterial;
                materialOfDeadNPC = NPCController.Instance.whiteDeadMaterial;
                // Only White uses a fixed strafe speed, which NPCSpawnObject turns into the
                // midpoint of its strafe range.
                isStrafeSpeedRandom = false;

                // Minimum and maximum seconds between shots, both copied into the spawned AI's
                // stats; for example White with Laser waits 1.2 to 1.7 seconds.
                switch (weaponType)
                {
                    case Weapon.Laser:
                        minTimeBetweenShots = 1.2f;
                        maxTimeBetweenShots = 1.7f;
                        break;
                    case Weapon.LaserAutomatic:
                        minTimeBetweenShots = 3.0f;
                        maxTimeBetweenShots = 4.0f;
                        break;
                    case Weapon.LaserRifle:
                        minTimeBetweenShots = 1.6f;
                        maxTimeBetweenShots = 2.2f;
                        break;
                    case Weapon.Shotgun:
                        minTimeBetweenShots = 3.0f;
                        maxTimeBetweenShots = 3.8f;
                        break;
                }

                break;
            case Type.Black:
                speed = 0.8f;
                turnSpeed = 4.0f;
                life = 3;
                materialOfNPC = NPCController.Instance.blackMaterial;
                materialOfDeadNPC = NPCController.Instance.blackDeadMaterial;
                isStrafeSpeedRandom = true;
                switch (weaponType)
                {
                    case Weapon.Laser:
                        minTimeBetweenShots = 0.8f;
                        maxTimeBetweenShots = 1.1f;
                        break;
                    case Weapon.LaserAutomatic:
                        minTimeBetweenShots = 2.0f;
                        maxTimeBetweenShots = 3.0f;
                        break;
                    case Weapon.LaserRifle:
                        minTimeBetweenShots = 1.0f;
                        maxTimeBetweenShots = 1.35f;
                        break;
                    case Weapon.Shotgun:
                        minTimeBetweenShots = 2.0f;
                        maxTimeBetweenShots = 2.8f;
                        break;
                }

                break;
            case Type.Red:
                speed = 1.1f;
                turnSpeed = 5.0f;
                life = 8;
                materialOfNPC = NPCController.Instance.redMaterail;
				materialOfDeadNPC = NPCController.Instance.redDeadMaterail;
                isStrafeSpeedRandom = true;
                switch (weaponType)
                {
                    case Weapon.Laser:
                        minTimeBetweenShots = 0.44f;
                        maxTimeBetweenShots = 0.55f;
                        break;
                    case Weapon.LaserAutomatic:
                        minTimeBetweenShots = 1.6f;
                        maxTimeBetweenShots = 2.1f;
                        break;
                    case Weapon.LaserRifle:
                        minTimeBetweenShots = 0.55f;
                        maxTimeBetweenShots = 0.85f;
                        break;
                    case Weapon.Shotgun:
                        minTimeBetweenShots = 1.5f;
                        maxTimeBetweenShots = 2.0f;
                        break;
                }
                break;
            case Type.Reflective:
                speed = 1.6f;
                turnSpeed = 6.0f;
                life = 14;
                materialOfNPC = NPCController.Instance.reflectiveMaterial;
                materialOfDeadNPC = NPCController.Instance.reflectiveDeadMaterial;
                isStrafeSpeedRandom = true;
                // Only this tier sets a tag, so correctValuesFromPresset turns on the tag override
                // and every active collider of the spawned NPC gets this tag.
                newTag = "Glass";
                switch (weaponType)
                {
                    case Weapon.Laser:
                        minTimeBetweenShots = 0.35f;
                        maxTimeBetweenShots = 0.5f;
                        break;
                    case Weapon.LaserAutomatic:
                        minTimeBetweenShots = 1.0f;
                        maxTimeBetweenShots = 1.5f;
                        break;
                    case Weapon.LaserRifle:
                        minTimeBetweenShots = 0.45f;
                        maxTimeBetweenShots = 0.65f;
                        break;
                    case Weapon.Shotgun:
                        minTimeBetweenShots = 0.8f;
                        maxTimeBetweenShots = 1.2f;
                        break;
                }
                break;
        }
    }


}
