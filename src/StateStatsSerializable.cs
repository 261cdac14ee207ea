/*
 * Holds the per-state NPC settings that every state stats class inherits: animation, speeds,
 * audio, kinematic default, catch distance, detection and optional combat overrides. The speed
 * helpers divide a movement speed by an animation's baseSpeed to get a playback rate.
 * correctSpeedIfZero fills zero speeds from supplied defaults and records the configured values,
 * which makeSpeedDefault later restores. The copy methods move values, or references for nested
 * objects, between instances: either a fixed basic subset or chosen groups.
 */
using UnityEngine;

#region state data classes

#region stats configuration

/// <summary>
/// base class holding the data shared by all NPC states
/// </summary>
[System.Serializable]
public class StateStatsSerializable
{
    // local stats for this state
    public bool overrideCombatStats;

    public CombatStatsSerializable combatStats;

    //animation properties

    public NpcStateAnimation animationData;

    public bool useAlternateAnimation;

    public float speed, turnSpeed;

    /// <summary>
    /// Private and unserialized, so these are 0 until correctSpeedIfZero records them.
    /// </summary>
    private float defaultSpeed, defaultTurnSpeed;
    //audio propertirs

    public StateAudio audio;

    //kinematic rigidbody into this state?

    public bool isKinematicDefault;

    public float requiredDistanceToCatchTarget;

    //override default detection behaviour by own.
    public bool overrideDetectionBehaviour;

    public NPCDetectionBehaviour detectionBehaviour;

    public bool raycastEnabled = true;

    //calculate relative speed for animations
    public float getAnimationRelativeSpeed()
    {
        return getAnimationRelativeSpeed(speed);
    }

    public float getAnimationRelativeSpeed(float defaultSpeed)
    {
        float relSpeed = defaultSpeed;

        // Example: speed 3 with baseSpeed 1.5 gives 2. A baseSpeed of 0 returns the speed
        // unchanged instead of dividing by zero. animationData must be set before this is called.
        if (animationData.baseSpeed != 0)
        {
            relSpeed = relSpeed / animationData.baseSpeed;
        }

        return relSpeed;
    }

    public float getAnimationRelativeSpeed(float defaultSpeed, NpcStateAnimation anim)
    {
        float relSpeed = defaultSpeed;

        if (anim.baseSpeed != 0)
        {
            relSpeed = relSpeed / anim.baseSpeed;
        }

        return relSpeed;
    }

    public float getAnimationRelativeSpeed(NpcStateAnimation anim)
    {
        return getAnimationRelativeSpeed(speed, anim);
    }

    public void correctSpeedIfZero(float defaultSpeed, float defaultTurnSpeed)
    {
        // The values recorded are the ones from before the correction, so makeSpeedDefault
        // restores the configured speeds, zero included, not the substituted defaults. The
        // parameters share the fields' names, hence the this prefix.
        this.defaultSpeed = speed;
        this.defaultTurnSpeed = turnSpeed;

        if (speed == 0f)
        {
            speed = defaultSpeed;
        }

        if (turnSpeed == 0f)
        {
            turnSpeed = defaultTurnSpeed;
        }
    }

    public void makeSpeedDefault()
    {
        speed = defaultSpeed;
        turnSpeed = defaultTurnSpeed;
    }

    /// <summary>
    /// returns a new object holding a copy of the basic state data
    /// </summary>
    public StateStatsSerializable getSerializableData()
    {
        // animationData and audio are class references, so the copy shares those objects with this
        // instance. The combat stats, detection, their override flags and the catch distance are
        // not copied.
        return new StateStatsSerializable
        {
            animationData = this.animationData,
            speed = this.speed,
            turnSpeed = this.turnSpeed,

            audio = this.audio,

            useAlternateAnimation = this.useAlternateAnimation,

            isKinematicDefault = this.isKinematicDefault,

            raycastEnabled = raycastEnabled
        };
    }

    /// <summary>
    /// copies the basic state data from another object
    /// </summary>
    public void setSerializableData(StateStatsSerializable data)
    {
        this.animationData = data.animationData;
        this.speed = data.speed;
        this.turnSpeed = data.turnSpeed;

        this.audio = data.audio;

        this.useAlternateAnimation = data.useAlternateAnimation;

        this.isKinematicDefault = data.isKinematicDefault;
        this.raycastEnabled = data.raycastEnabled;
    }
    /// <summary>
    /// returns this instance
    /// </summary>
    public StateStatsSerializable getThisInstance()
    {
        return this;
    }

    /// <summary>
    /// generic method for copying all data from 1 object to another
    /// </summary>
    public void replaceWithNewData(StateStatsSerializable newStats)
    {
        replaceWithNewData(newStats, true, true, true, true, true, true);
    }

    /// <summary>
    /// Each flag copies one group of fields, and nested objects are assigned by reference.
    /// requiredDistanceToCatchTarget travels only with replaceOthers.
    /// </summary>
    public void replaceWithNewData(StateStatsSerializable newStats, bool replaceAnimations, bool replaceAudio, bool replaceCombat,
        bool replaceDetection, bool replaceSpeeds, bool replaceOthers)
    {
        if (replaceCombat)
        {
            this.overrideCombatStats = newStats.overrideCombatStats;
            this.combatStats = newStats.combatStats;
        }
        if (replaceAnimations)
        {
            this.animationData = newStats.animationData;
            this.useAlternateAnimation = newStats.useAlternateAnimation;
        }
        if (replaceSpeeds)
        {
            this.speed = newStats.speed;
            this.turnSpeed = newStats.turnSpeed;
        }
        if (replaceAudio)
        {
            this.audio = newStats.audio;
        }
        if (replaceOthers)
        {
            this.isKinematicDefault = newStats.isKinematicDefault;
            this.raycastEnabled = newStats.raycastEnabled;
            this.requiredDistanceToCatchTarget = newStats.requiredDistanceToCatchTarget;
        }
        if (replaceDetection)
        {
            this.overrideDetectionBehaviour = newStats.overrideDetectionBehaviour;
            this.detectionBehaviour = newStats.detectionBehaviour;
        }
    }
}
#endregion stats configuration
#endregion state data classes
