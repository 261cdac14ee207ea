using System.Collections.Generic;
using UnityEngine;

// class to serialize movement's animation
// this is used for complex animation system where each character movement is divided into several animations
// for example, walking is divided into a walk animation from 0.1m/s to 2m/s, and a run from 2m/s to 6m/s
// this class help defining which animation has to be played according to the character speed
// the result is more realistic and dynamic walk where variation of quick keyboard movements is well rendered
[System.Serializable]
public class MovementAnimationSerialized
{
    // the animation's name to play when the character movement is in the range	
	public string animationName;
	
	// the minimum speed that the character has to have to play the animation
	public float characterSpeedMinimum;

	// the maximum speed than the character can have to play the animation
	public float characterSpeedMaximum;
	
	// the base animation speed
	// the character speed that should render the animation with speed = 1
	public float baseAnimationSpeed = 1f;
}

// this component is used to serialize a list of MovementAnimationSerialized
public class ListSerialized : MonoBehaviour
{
    // list of movement animation serialized
	public List<MovementAnimationSerialized> list;
}

// gathers all animations for a character
public class WalkAnimations : MonoBehaviour
{
    // if true, animation base speeds will be adjust for character size for a more realistic movement
	public bool shouldAdjustAnimationsForScale = false;
	
    // simple idle animation where animation is looping indefinitively
	public string idle;

    // a complex idle system where an idle animation of long time (like 2-5 seconds) contains a slight idle movement at the beginning,
    // a phase where the head is in a center position (also called idle 1) and a second idle position, (also callid idle 2)
	// the complex idle system is the following
    //  idle slight movement + idle1 -> idle 1To2 -> idle 2 or idle 1
	public bool isIdleDivided = false;

    // if true, the animation used to go from idle 1 position to idle 2 position will last a random amount of time
    // isIdleDivided must be enabled
	public bool isIdleChangedAfterRandomTime;
	
    // animation used to go from idle 1 position to idle 2 position
	public string idle1To2;

    // last position of the complex idle system
	public string idle2;

    // if true, special idle animations are randomly played (a bored animation for example)
	public bool isIdleWithRandom = false;

    // apply the same previous system to idle 2, with another set of random animations
    public bool isIdle2WithRandom = false;

    // minimum time between a special idle animation
	public float idleMinTimeRange;

    // longest time between a special idle animation
	public float idleMaxTimeRange;

    // minimum time before going from idle 1 to idle 2
	public float idleChangeMinTimeRange;

    // maximum time before going from idle 1 to idle 2
	public float idleChangeMaxTimeRange;

    // set of random idle to be playeds
	public List<string> randomIdles1;

    // another set of random idle to be playeds
	public List<string> randomIdles2;

    // if true, the walk animation is divided into several animations depending on the character speed
	public bool isWalkDivided = false;
	
    // movement animations, to load when the system is complex (isWalkDivided == true)
	public List<MovementAnimationSerialized> movementAnimations;
	
    // simple walk animation to load is isWalkDivided == false
	public string walk;

    // simple run animation when isWalkDivided == false
	public string run;

    // jump animation when isJumpDivided == false
	public string jump;

    // if true, a jumping motion is loaded for each phase of the jump
	public bool isJumpDivided = false;

    // beginning of the jump
	public string jumpStart;

    // staying on the air
	public string jumpFly;

    // stay on the air for longer jumps, if loop are activated for example
	public string jumpFly2;

    // landing animation
	public string jumpLand;

    // animation of the second jump when double jump is possible
	public string doubleJump;

    // if true, a complex climb system using several animations is loaded
	public bool isClimbDivided = false;

    // preparation for climb before beginning the climb loop
	public string climbStart;

    // loop toward the top of the ladder to climbing
	public string climbMiddle;

    // ending the climbing
	public string climbEnd;

    // if true, a attack animation will be randomly loaded when the character attack
    public bool isAttackAnimRandom = false;

    // attack animations
	public List<string> attackAnimations;

    // base walk speed for this character to play the walk animation at 100%
	public float walkBaseSpeed = 2f;
	
    // base walk speed for this character to play the run animation at 100%
	public float runBaseSpeed = 4f;

    // base climb speed for this character to play the climb animation at 100%
	public float climbBaseSpeed = 1f;	
}
