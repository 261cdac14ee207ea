/*
 * Serializable settings classes for an NPC AI that Unity shows in the inspector: detection,
 * raycasting, per-state stats built on StateStatsSerializable, state audio, target tracking and
 * shielding. Most members are plain data read by other code. The logic here lives in StateAudio,
 * which picks one clip and plays it at a position, on a GameObject or on an AudioSource.
 * TargetDetectionParams also has logic: its save methods update the visible, found and alert flags
 * together with the positions the NPC should head to. Private fields paired with properties are
 * not serialized by Unity, so they hold runtime values only and start from their field
 * initializers.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class NPCDetectionBehaviour
{
    // check for player in vision
    public bool checkForTargetVisibility;
    public float targetNotVisibleVisCheckTime = 0.2f;
    public float targetVisibleVisCheckTime = 1f;
    public float targetLostiVisCheckTime = 0.2f;

    public bool combatModeWhenFound;
    public bool combatModeWhenAlert;
    public bool combatModeWhenLost;

    //change state depending on events
    public NPC_AI.AiState stateToChangeWhenFound;
    public NPC_AI.AiState stateToChangeWhenAlert;
    public NPC_AI.AiState stateToChangeWhenAlertFriendly;
    public NPC_AI.AiState stateToChangeWhenLost;

    public float lostAfterTime = 5f;
}

[System.Serializable]
public class NPC_AnimationData
{
    public bool modifyAnimationSpeed;
}

[System.Serializable]
public class NpcStateAnimation
{
    /// <summary>
    /// An empty name is the default. baseSpeed is the divisor
    /// StateStatsSerializable.getAnimationRelativeSpeed uses to turn a movement speed into a
    /// playback rate, and a baseSpeed of 0 skips the division.
    /// </summary>
    public string STATE_ANIMATION_NAME = string.Empty;
    public float baseSpeed = 1f;
    public string ALT_ANIMATION_NAME = string.Empty;
    public float altBaseSpeed = 1f;
}

[System.Serializable]
public class RaycastDataSerializable
{
    public bool shouldUseMiddleRay;

    public LayerMask navigationMask;
    public LayerMask navigationDisabledMask;
    public LayerMask sightMask;

    public float rayDistance = 1f;
    public float shoulderMultiplier = 0.4f;
    public float enemyHeight = 0.1f;
    // disable raycast in certain situations
    private bool raycastsEnabled;
    private bool raycastEnabledByQuality;

    public int minimumQualityToRaycast;

    /// <summary>
    /// Both backing fields are private and unserialized, so they start false at runtime and stay
    /// false until code sets them through these properties.
    /// </summary>
    public bool RaycastsEnabled
    {
        get
        {
            return raycastsEnabled;
        }
        set
        {
            raycastsEnabled = value;
        }
    }

    public bool RaycastEnabledByQuality
    {
        get
        {
            return raycastEnabledByQuality;
        }
        set
        {
            raycastEnabledByQuality = value;
        }
    }
}

[System.Serializable]
public class AttackStatsSerializable : StateStatsSerializable
{
    public bool shouldFaceWhenAttacking = true;
    public bool shouldChaseWhenAttacking;

    public float timeBetweenAttacks = 1f;

    public float sqrRange = 1f;

    // repeatedly attacking
    public bool performAttackRecursively;

    // limit time
    public float attackMaxTime = 1f;

    public NPC_AI.AiState stateToChangeAfterOutOfRange = NPC_AI.AiState.Attack;

    public bool shoudPlayAlternateAnimationOnAttack;

    // these are only for 1 receiving listener. use them only if you know what you doing
    //as there may be multiple receivers - using callbacks, accessing animation stuff - whatever

    public bool isAttackRangeLimited;
    public bool isAttackTimeLimited;

    public GameObject attackReceiver;

    public string attackFunctionName;

    public NPC_AI.AiState stateToChangeAfterTime;
}

[System.Serializable]
public class ChasingStatsSerializable : StateStatsSerializable
{
    //enable chasing first
    public bool chasingEnabled;

    // check for player proximity
    public List<NPC_AI.AiState> statesWhereCheck;

    public bool chasingCheckEnabled;

    public float requiredSqrDistanceToCatchTarget = 4f; // 2 * 2

    public bool isCatchOnCollision = true;

    public float checkFrequency = 1f;

    // these are only for 1 receiving listener. use them only if you know what you doing
    //as there may be multiple receivers - using callbacks, accessing animation stuff - whatever
    public GameObject catchReceiver;

    public string catchFunctionName;

    public NPC_AI.AiState stateToChangeAfterCatch = NPC_AI.AiState.Idle;
}

[System.Serializable]
public class DeadStatsSerializable : StateStatsSerializable
{
}

[System.Serializable]
public class FollowStatsSerializable : StateStatsSerializable
{
    //follow an object
    public Transform followObject;

    public float followSpeed = 6f;
    public float followMaxSpeed = 12f;

    //relative to followObject.position, generate a radius arround the object where the AI won't get closer than the radius.
    public float followRandomRadius = 3f;

    //Frequency how often the AI will rebuild it's navigation path
    public float constantFollowFrequency = 1f;

    //if the destination is on a walkable surface, try to set navigation destination to followObject.position + followObject.forward * Random.Range(min,max)
    public float followForwardMax = 1f;

    public float followForwardMin = 0.5f;

    public bool randomFollow;

    /// <summary>
    /// Private and unserialized, so this and followRigidboby are runtime-only values reached
    /// through TempFollowSpeed and FollowRigidboby.
    /// </summary>
    private float tempFollowSpeed;

    private Rigidbody followRigidboby;

    public bool adjustForObjectSpeed;

    //jump logic if target object is higher
    public bool jumpPossible;

    //jump when y height difference goes below this
    public float jumpHeightThreshold = 0.5f;

    public float jumpVeloMin = 3.5f;

    public float jumpVeloMax = 4f;

    public float jumpMinTimeRange = 2.5f;

    public float jumpMaxTimeRange = 5f;

    public float TempFollowSpeed
    {
        get
        {
            return tempFollowSpeed;
        }
        set
        {
            tempFollowSpeed = value;
        }
    }

    public Rigidbody FollowRigidboby
    {
        get
        {
            return followRigidboby;
        }
        set
        {
            followRigidboby = value;
        }
    }
}

[System.Serializable]
public class FreeroamStatsSerializable : StateStatsSerializable
{
    // Freeroam

    public bool isFreeRoamSphereLimited;

    // run some distance to randomized destination. then after destination reached
    // wait randomly to reduce player confusion.

    public float freeRoamLimitDistance = 5f;

    //running random
    public float runRandomRadius = 10f;

    public float runRandomMaxTime = 3f;

    public float runRandomMinTime = 1f;
}

[System.Serializable]
public class IdleStatsSerializable : StateStatsSerializable
{
    public bool stopCheckEnabled;

    // check for player proximity
    public List<NPC_AI.AiState> statesWhereCheck;

    public bool isFacingPlayer;

    public float maxDistance = 80f;

    public float checkFrequency = 5f;

    /// <summary>
    /// Private, so Unity does not serialize it. It always starts at 6400, which is 80 squared to
    /// match maxDistance's default, and editing maxDistance does not change it here. Set
    /// SqrMaxDistance when maxDistance changes to keep the two in step.
    /// </summary>
    private float sqrMaxDistance = 6400f;

    public float SqrMaxDistance
    {
        get
        {
            return sqrMaxDistance;
        }
        set
        {
            sqrMaxDistance = value;
        }
    }
}

[System.Serializable]
public class NormalStatsSerializable : StateStatsSerializable
{
    public bool isFacingPlayer;
}

[System.Serializable]
public class RandomrunStatsSerializable : StateStatsSerializable
{
    // enable random running after random time and distance check
    public bool checkRandomrun;

    // check for player proximity
    public List<NPC_AI.AiState> statesWhereCheck;

    public float checkFrequency = 5f;

    public float randomRunDistance = 30f;

    /// <summary>
    /// Same arrangement as in the idle stats: 900 is 30 squared, matching randomRunDistance's
    /// default, and it is not recomputed when randomRunDistance changes, so SqrRandomRunDistance
    /// must be set to match.
    /// </summary>
    private float sqrRandomRunDistance = 900f;

    //running random
    public float runRandomRadius = 10f;

    public float runRandomMaxTime = 3f;

    public float runRandomMinTime = 1f;

    public float SqrRandomRunDistance
    {
        get
        {
            return sqrRandomRunDistance;
        }
        set
        {
            sqrRandomRunDistance = value;
        }
    }
}

[System.Serializable]
public class RunningStatsSerializable : StateStatsSerializable
{
    public bool runningAwayEnabled;
    public bool runningAwayCheckEnabled;

    // check for player proximity
    public List<NPC_AI.AiState> statesWhereCheck;

    public bool isRunRandom;

    public float checkFrequency = 1f;

    public float runRandomRadius = 10f;

    public float runRandomMaxTime = 3f;

    public float runRandomMinTime = 1f;
}

[System.Serializable]
public class StrafingStatsSerializable : StateStatsSerializable
{
    public float strafeMaxDistanceSide = 2f;

    //limit strafing path.
    public FakeTweenPath strafePath;

    public float strafeMaxDistanceForward;

    //debug - allows choose strafe re-direction after strafeMaxDistance is reached.
    public bool changeStrafeDirection;

    public float changeStrafeDirectionTime = 3f;

    /// <summary>
    /// This public field also backs the MoveDirectionType property, so the inspector, the field and
    /// the property all read and write the same value.
    /// </summary>
    public NPC_AI.moveDirection moveDirectionType;

    public bool useStrafeMaskInsteadNavi;

    public LayerMask strafeAreaMask;

    public NpcStateAnimation leftAnimation;
    public NpcStateAnimation rightAnimation;
    public NpcStateAnimation forwardAnimation;
    public NpcStateAnimation backwardAnimation;

    #region cache

    /// <summary>
    /// Private and unserialized, so these cached positions start at Vector3.zero at runtime and are
    /// filled only through the position properties.
    /// </summary>
    private Vector3 leftPosition = Vector3.zero;
    private Vector3 rightPosition = Vector3.zero;
    private Vector3 forwardPosition = Vector3.zero;
    private Vector3 backwardPosition = Vector3.zero;

    #endregion cache

    public float minSpeed = 1f;

    public float maxSpeed = 2f;

    public float crossFadeTime = 0.2f;

    public bool isSpeedRandom;

    public float minimumQualityToSpherecast = 1f;

    public bool useSphereCast = true;

    public float sphereRadius = 0.1f;

    public float sphereCastHeight = 0.2f;

    public Vector3 LeftPosition
    {
        get
        {
            return leftPosition;
        }
        set
        {
            leftPosition = value;
        }
    }

    public Vector3 RightPosition
    {
        get
        {
            return rightPosition;
        }
        set
        {
            rightPosition = value;
        }
    }

    public Vector3 ForwardPosition
    {
        get
        {
            return forwardPosition;
        }
        set
        {
            forwardPosition = value;
        }
    }

    public Vector3 BackwardPosition
    {
        get
        {
            return backwardPosition;
        }
        set
        {
            backwardPosition = value;
        }
    }

    public NPC_AI.moveDirection MoveDirectionType
    {
        get
        {
            return moveDirectionType;
        }
        set
        {
            moveDirectionType = value;
        }
    }

    public bool isRotationFrozen;
}

[System.Serializable]
public class TweenStatsSerializable : StateStatsSerializable
{
    public FakeTweenPath fakePath;

    //index of fake tween path point
    public int fakePathPoint;

    /// <summary>
    /// Exposes the same public field fakePathPoint; nothing here checks it against the number of
    /// points in fakePath.
    /// </summary>
    public int FakePathPoint
    {
        get
        {
            return fakePathPoint;
        }
        set
        {
            fakePathPoint = value;
        }
    }
}

[System.Serializable]
public class StateAudio
{
    public bool playAudio;
    public bool playRandomAudio;
    public bool playRepeatedly;
    public bool playInRandomFrequency;

    public float minFrequency;
    public float maxFrequency;
    public float defaultFrequency;

    public AudioClip[] audioClips;
    public SoundSerialized stateSound;

    /// <summary>
    /// When audioClips has entries, one of them is played and stateSound is ignored. Only a null or
    /// empty array falls back to stateSound. This overload plays at a world position through the
    /// capped SFX call, with the global SFX volume and pitch from SoundManager.Instance.
    /// </summary>
    public void playStateAudio(Vector3 position)
    {
        if (!playAudio)
        {
            return;
        }

        if (audioClips != null && audioClips.Length > 0)
        {
            int whatToPlay = 0;

            if (playRandomAudio)
            {
                // Random.Range with int arguments excludes the upper bound, so three clips give 0,
                // 1 or 2. Without playRandomAudio the first clip is always chosen.
                whatToPlay = Random.Range(0, audioClips.Length);
            }

            // A null entry makes the call silent; it does not fall back to stateSound or try
            // another clip.
            if (audioClips[whatToPlay] == null)
            {
                return;
            }

            SoundManager.PlayCappedSFX(audioClips[whatToPlay], NPC_AI.getCappedID(), SoundManager.Instance.volumeSFX, SoundManager.Instance.pitchSFX, position);
        }
        else
        {
            CharacterSounds.playCustomSound(stateSound, position);
        }
    }

    /// <summary>
    /// Same clip selection as the position overload, but the clip plays on the given GameObject
    /// through PlaySFX with fixed extra arguments.
    /// </summary>
    public void playStateAudio(GameObject go)
    {
        if (!playAudio)
        {
            return;
        }

        if (audioClips != null && audioClips.Length > 0)
        {
            int whatToPlay = 0;

            if (playRandomAudio)
            {
                whatToPlay = Random.Range(0, audioClips.Length);
            }

            if (audioClips[whatToPlay] == null)
            {
                return;
            }

            SoundManager.PlaySFX(go, audioClips[whatToPlay], false, 0f, float.MaxValue, float.MaxValue);
        }
        else
        {
            CharacterSounds.playCustomSound(stateSound, go);
        }
    }

    /// <summary>
    /// Same selection again, played on an existing AudioSource with the same fixed extra arguments
    /// as the GameObject overload.
    /// </summary>
    public void playStateAudio(AudioSource aSource)
    {
        if (!playAudio)
        {
            return;
        }

        if (audioClips != null && audioClips.Length > 0)
        {
            int whatToPlay = 0;

            if (playRandomAudio)
            {
                whatToPlay = Random.Range(0, audioClips.Length);
            }

            if (audioClips[whatToPlay] == null)
            {
                return;
            }

            SoundManager.PlaySFX(aSource, audioClips[whatToPlay], false, 0f, float.MaxValue, float.MaxValue);
        }
        else
        {
            CharacterSounds.playCustomSound(stateSound, aSource);
        }
    }
}

[System.Serializable]
public class TargetDetectionParams
{
    public bool targetAlert;
    public bool targetFound;
    public bool targetVisible;
    public bool isAlertWithPosition;

    public Vector3 alertPosition;

    public float lastSeenTargetTime;

    public Vector3 lastVisibleTargetPosition;

    //used to determine wherre enemy should go
    public Vector3 lastGoToTargetPosition;

    #region state changing

    /// <summary>
    /// Seeing the target marks it both visible and found, and sets both the last seen position and
    /// the go-to position to pos.
    /// </summary>
    public void saveVisible(Vector3 pos, float time)
    {
        StaticHelpers.Log("TargetDetectionParams.savevisible");

        lastSeenTargetTime = time;
        lastVisibleTargetPosition = pos;
        lastGoToTargetPosition = pos;

        targetVisible = true;
        targetFound = true;
    }

    /// <summary>
    /// Only visibility is cleared. targetFound stays true and the last seen time and positions are
    /// kept, so lastGoToTargetPosition still points where the target was last seen.
    /// </summary>
    public void saveLost()
    {
        targetVisible = false;
    }

    public void saveAlert(Vector3 pos, bool withPosition)
    {
        if (withPosition)
        {
            isAlertWithPosition = true;
        }
        //MESAGE WAS RECEIVED - GO TO THIS ALARMED SPOT

        if (isAlertWithPosition)
        {
            // isAlertWithPosition is cleared only by saveAlertFinished, so after one positioned
            // alert, later alerts without a position still overwrite these positions. Example:
            // saveAlert(A, true) and then saveAlert(B, false) leaves both alertPosition and
            // lastGoToTargetPosition at B.
            alertPosition = pos; //set destination to the position and go there

            lastGoToTargetPosition = pos;
        }

        targetAlert = true;
    }

    public void saveAlertFinished()
    {
        targetAlert = false;
        isAlertWithPosition = false;
    }

    #endregion state changing
}

[System.Serializable]
public class ShieldParameters
{
    // shielding

    public bool shieldEnabled;
    public ShieldController shield;

    public float timeWhenShieldPossible;
    public float lifeWhenShieldWasActivated;

    public float minTimeToActivate = 7f;

    public float minBaseShieldTime = 5f;
    public float maxBaseShieldTime = 10f;
    // trigger shield activation - how much life we need to loose to get triggered?
    public float extraTimeForLifeLost = 0.1f;

    public float timeToActivationDeltaPerLife = 0.02f;

    public int lifeLossToActivate = 20;

    /// <summary>
    /// The two values behind these properties are public fields, so they are serialized, and the
    /// field and property paths read and write the same storage.
    /// </summary>
    public float TimeWhenShieldPossible
    {
        get
        {
            return timeWhenShieldPossible;
        }
        set
        {
            timeWhenShieldPossible = value;
        }
    }

    public float LifeWhenShieldWasActivated
    {
        get
        {
            return lifeWhenShieldWasActivated;
        }
        set
        {
            lifeWhenShieldWasActivated = value;
        }
    }
}
