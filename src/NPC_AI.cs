/*
 * Drives one non-player character through a state machine of movement, combat and detection
 * behaviours. changeState is the single switch point: it cancels every pending Invoke, schedules
 * the periodic checks the new state needs, copies that state's stats into the shared speed,
 * turnSpeed, audio and catch-distance fields, and starts its animation and audio. Each frame
 * Update reads the current state and calls Moving with a direction toward goToPosition or the
 * target. Moving steers, avoids obstacles with shoulder raycasts and leaves a desired velocity
 * that Update writes to the rigidbody. Detection callbacks (regularVisibilityCheck, heardSound)
 * update targetDetection and can switch combat mode and state, while the pool hooks and
 * refreshDataAfterSpawn prepare a reused object.
 */
using UnityEngine;
using System.Xml.Serialization;
using pmjo.FastSpawn;

/// <summary>
/// State-specific tuning lives in the per-state stats fields; the plain fields below hold the
/// values of whichever state is current, rewritten on each state entry.
/// </summary>
public class NPC_AI : MonoBehaviour
{
	/// <summary>
	/// Legacy Animation component used by every play and speed helper; Awake falls back to the
	/// object's own animation when it is left unassigned.
	/// </summary>
	public Animation _animation;
	/// <summary>
	/// Values drive both the setup switch in changeState and the per-frame switch in Update;
	/// changeState returns at once for None, and Update does nothing for it.
	/// </summary>
	public enum AiState { None = 0, Normal = 1, Follow = 2, Run = 3, RandomRun = 4, Chase = 5, Tween = 6, FreeRoam = 7, Idle = 8, Dead = 9, Attack = 10, Strafing = 11};
	/// <summary>
	/// Only Walking and Flying get their own branches below (waypoint picking, y flattening,
	/// velocity writes); the rigidbody velocity is written only for Walking.
	/// </summary>
	public enum MovementType { Walking = 0, Swimmyng = 1, Flying = 2, Static = 3, Rotating = 4 };
	/// <summary>
	/// Besides choosing the strafe animation, on a strafe path this value records which endpoint
	/// was last targeted so changeStrafingPoint can alternate.
	/// </summary>
	public enum moveDirection { Left = 0, Right = 1, Forward = 2, Backward = 3 };
	/// <summary>
	/// Start copies the inspector value into defaultState unless it is None, then enters it.
	/// </summary>
	public AiState state = AiState.Normal;
	private AiState defaultState = AiState.Normal;
	public MovementType movementType = MovementType.Walking;
	/// <summary>
	/// changeState reads this to activate or deactivate the combat AI; the detection callbacks flip
	/// it and re-enter the state when it changes.
	/// </summary>
	public bool isCombatModeOn = false;
	/// <summary>
	/// Master switch: while false, no helper here changes a clip's playback speed, though clips
	/// still play.
	/// </summary>
	public bool modifyAnimationSpeed = false;
	
	/// <summary>
	/// Each stats block is handed through getThisInstance to correctBaseStateParams when its state
	/// is entered.
	/// </summary>
	public ChasingStatsSerializable chasingStats;
	public AttackStatsSerializable attackStats;
	public DeadStatsSerializable deadStats;
	public FollowStatsSerializable followStats;
	public FreeroamStatsSerializable freeroamStats;
	public IdleStatsSerializable idleStats;
	public NormalStatsSerializable normalStats;
	public RandomrunStatsSerializable randomrunStats;
	public RunningStatsSerializable runningStats;
	public TweenStatsSerializable tweenStats;
	public StrafingStatsSerializable strafeStats;
	/// <summary>
	/// Holds ray geometry, masks and two flags: RaycastEnabledByQuality, set from the quality
	/// level, and RaycastsEnabled, which also needs the current state to allow rays.
	/// </summary>
	public RaycastDataSerializable raycastData;

	/// <summary>
	/// Reset to the current position on every changeState; the free-roam ring and the strafe area
	/// are laid out around it.
	/// </summary>
	private Vector3 startPosition;
	/// <summary>
	/// Captured from speed in Start and refreshDataAfterSpawn, used to fill zero state speeds, and
	/// restored into speed by OnUnspawn.
	/// </summary>
	private float defaultSpeed = 4f;
	private float defaultTurnSpeed = 4f;

	/// <summary>
	/// Start squares this, for example 1.5 becomes 2.25, and keeps that square as the default for
	/// states without their own catch distance.
	/// </summary>
	public float requiredDistanceToChangeTarget = 1f;
	public float requiredSqrDistanceToChangeTarget = 1f;
	public float defaultRequiredSqrDistanceToChangeTarget = 1f;

	/// <summary>
	/// Overwritten with the entered state's speed by correctBaseStateParams; random strafe speeds
	/// are written here too.
	/// </summary>
	public float speed = 6f;
	public float turnSpeed = 4f;
	public float sight = 10f; // If the target is closer than sight, start chasing :
	/// <summary>
	/// Start sets this to sight squared, for example 10 gives 100, so distance checks compare
	/// squared lengths without a square root.
	/// </summary>
	private float sqrSight = 100f;

	/// <summary>
	/// Computed by Moving; Update swaps in the rigidbody's current vertical velocity before
	/// applying it.
	/// </summary>
	private Vector3 desiredVelocity = Vector3.zero;
	/// <summary>
	/// Sidestep direction chosen when an obstacle is hit; Moving keeps turning toward it on later
	/// frames while isAvoidingObstacle is set.
	/// </summary>
	private Vector3 desiredDirection = Vector3.forward;

	/// <summary>
	/// Shared waypoint written by the follow, roam, tween, strafe and run pickers and steered
	/// toward by Update.
	/// </summary>
	[HideInInspector]
	public Vector3 goToPosition;
	/// <summary>
	/// After setTarget this can be a VisibilityPoints target point instead of the transform that
	/// was passed in.
	/// </summary>
	[HideInInspector]
	public Transform target;
	private VisibilityPoints targetVisibility;
	/// <summary>
	/// Holds the visible, found and alert flags plus the last seen position used when chasing in
	/// combat mode.
	/// </summary>
	public TargetDetectionParams targetDetection;


	private Transform myTransform;
	private Rigidbody myRigidbody;
	/// <summary>
	/// Scratch result shared by raycasts and spherecasts; Moving reads its normal after
	/// raycastObstacles has filled it.
	/// </summary>
	private RaycastHit hit;
	public Collider cargo; // if the npc has something to release when looking for a new cargo

	/// <summary>
	/// Cleared at the top of Update and set by Moving, so the rigidbody is driven only on frames
	/// where the state actually moved.
	/// </summary>
	private bool correctVelocity = false;

	/// <summary>
	/// Also cleared by changeState, so a new state never inherits a half-finished sidestep.
	/// </summary>
	public bool isAvoidingObstacle = false;
	/// <summary>
	/// Minus one for the left shoulder, one for the right, zero for the middle ray; it picks which
	/// way the sidestep turns.
	/// </summary>
	private int lastHitShoulder = 0;

	/// <summary>
	/// Both are taken from the entered state's stats by correctBaseStateParams; audio playback
	/// reads currentAudio.
	/// </summary>
	private StateAudio currentAudio;
	private NpcStateAnimation currentAnimations;

	public AudioSource audioSource;

	/// <summary>
	/// Written by tryToUnstuck and endUnstucking; the unstuck window ends timeForUnstuck seconds
	/// after tryToUnstuck runs.
	/// </summary>
	private float timeRaycastsUnlock = -1f;
	public float timeForUnstuck = 2f;
	private bool isUnstucking = false;


	#region jump
	/// <summary>
	/// Set by jump, cleared one second later by endJump or by the next changeState; with
	/// nextJumpPossibleTime it gates jumps while following.
	/// </summary>
	private bool isJumpActive = false;
	private float nextJumpPossibleTime = 0;
	#endregion

	private float maxTimeOneGoTo = 20f; // after this time has passed without getting to the transform, recalculate another random point
	private float lastGoToChangeTime = 10f;

	/// <summary>
	/// Optional death component found in Awake; reset on unspawn and on
	/// destroyAndRemoveFromNPCController.
	/// </summary>
	private NPCDeath deathAnimatior;
	public NPCCombatAI combatAI;
	/// <summary>
	/// Cached result of the Awake lookup, so the state code tests a bool rather than the reference.
	/// </summary>
	private bool combatAiAvailable = false;
	public Eyes eyes;
	public NPCDetectionBehaviour defaultDetectionBehaviour; // default behaviour when entering new state
	private NPCDetectionBehaviour detectionBehaviour; // current behaviour if state has information other than default.

	public Renderer _renderer;

	/// <summary>
	/// Pool component; when present the spawn hooks are subscribed, and removal returns the object
	/// to the pool instead of destroying it.
	/// </summary>
	private FastSpawnObject thisSpawnObject;

	/// <summary>
	/// Passed to the kill counter; die falls back to this object's own transform when it is unset.
	/// </summary>
	public Transform headTransform;

	/// <summary>
	/// Killing an NPC with this set also completes the level.
	/// </summary>
	public bool BOSS = false;

	// for non persistent enemies spawned during gameplay with a spawn point of their own in buildingbounds
	private NPCSpawnPoint spawnPointToReactivateUponDeath;




	/// <summary>
	/// Caches components and registers with NPCController; Start and changeState depend on
	/// myTransform and myRigidbody being set here.
	/// </summary>
	void Awake()
	{
		thisSpawnObject = gameObject.GetComponent<FastSpawnObject>();
		if(thisSpawnObject != null)
		{
			// Unsubscribed again in OnDestroy.
			thisSpawnObject.OnSpawn += this.OnSpawn;
			thisSpawnObject.OnUnspawn += this.OnUnspawn;
		}


		if(_renderer == null)
		{
			// setMaterial writes to this renderer; with neither an assignment nor a child skinned
			// mesh it stays null and setMaterial does nothing.
			_renderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		}

		if(_animation == null)
		{
			_animation = animation;
		}

		// Starts with the default behaviour; changeState may replace it when a state overrides
		// detection.
		detectionBehaviour = defaultDetectionBehaviour; // no state

		combatAI = gameObject.GetComponent<NPCCombatAI>();
		if(combatAI != null)
		{
			combatAiAvailable = true;
		}

		deathAnimatior = gameObject.GetComponent<NPCDeath>();

		myTransform = transform;
		myRigidbody = rigidbody;

		if(audioSource == null)
		{
			audioSource = audio;
		}

		// keep track of all NPCs
		NPCController.Instance.addNPC(this);

		// Falls back to the object tagged Player; if none exists the target stays null.
		if(target == null)
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if(player != null)
			{
				target = player.transform;
			}
		}


	}

	// Use this for initialization
	void Start()
	{

		if(target != null)
		{ 
			// Routes through setTarget so a VisibilityPoints target point replaces the transform
			// and eyes receive its points.
			setTarget(target); // fonction qui passe par des stats de visibilité
		}
		// Must run before the first changeState, because setRaycastEnabledByState only enables
		// rays when the quality flag set here allows it.
		resetRaycastsEnabled();


		if(target == null)
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if(player != null)
			{
				target = player.transform;
			}
		}

		requiredSqrDistanceToChangeTarget = requiredDistanceToChangeTarget * requiredDistanceToChangeTarget;
		defaultRequiredSqrDistanceToChangeTarget = requiredSqrDistanceToChangeTarget;
		// Captured before setCharacterSpeeds so any state left at zero speed inherits the
		// inspector speed, for example 6.
		defaultSpeed = speed;
		defaultTurnSpeed = turnSpeed;

		setCharacterAndAnimationSpeeds();
		startPosition = myTransform.position;
		
		// For example idle maxDistance 20 is stored as 400 and compared against squared distances
		// in checkIfShouldStop.
		sqrSight = sight * sight;
		idleStats.SqrMaxDistance = idleStats.maxDistance*idleStats.maxDistance;

		randomrunStats.SqrRandomRunDistance = randomrunStats.randomRunDistance*randomrunStats.randomRunDistance;

		goToPosition = myTransform.position; // to prevent problems if something is used before starting some coroutine

		// A None state set in the inspector keeps Normal as the default, and enters it.
		if(state != AiState.None)
		{
			defaultState = state;
		}
		// Entering the state last means all squared distances, speeds and positions above are
		// ready when the state's setup runs.
		changeState(defaultState);
	}

	/// <summary>
	/// Pool reuse path. Start does not run again for a reused object, so the registration and speed
	/// setup are redone here. The speeds read the current values: the spawn's override, or the
	/// defaults that OnUnspawn restored.
	/// </summary>
	public void refreshDataAfterSpawn()
	{
		// die disables the collider, so a pooled object needs it back before it can collide again.
		if(collider!=null)
		{
			collider.enabled = true;
		}

		defaultSpeed = speed;
		defaultTurnSpeed = turnSpeed;

		detectionBehaviour = defaultDetectionBehaviour;
		NPCController.Instance.addNPC(this);
		resetRaycastsEnabled();
		// Each state's speeds go through makeSpeedDefault first, then correctSpeedIfZero runs with
		// the defaults just captured, then animation speeds follow.
		resetCharacterSpeeds();
		setCharacterAndAnimationSpeeds();
	}


	public static string getCappedID()
	{
		return "AI";
	}

	//---------------SHOOTER FUNCTIONS----------------



	public void setTarget(Transform tf)
	{
		// If the transform carries VisibilityPoints, the stored target becomes its targetPoint and
		// eyes get its points; otherwise tf itself is used and targetVisibility stays null.
		StaticHelpers.Log("TowC.setTarget");
		targetVisibility = null;
		target = tf;
		VisibilityPoints tmpVis = tf.GetComponent<VisibilityPoints>();
		if(tmpVis!=null)
		{
			StaticHelpers.Log("TowC.setTarget.visnotnull");
			targetVisibility = tmpVis;
			target = targetVisibility.targetPoint;
			if(eyes)
			{
				eyes.setTargetPoints(targetVisibility);
			}
		}
		
	}

	/// <summary>
	/// Only assigns the transform; unlike setTarget it does not look for visibility points.
	/// </summary>
	public void setPlayerObject(Transform playerNew)
	{
		target = playerNew;
	}

	//-------------------------------------------------

	private void setCharacterAndAnimationSpeeds()
	{
		setCharacterSpeeds();
		correctAnimationSpeeds();
	}

	/// <summary>
	/// Each state's stats get the default speed and turn speed wherever their own value is zero.
	/// </summary>
	private void setCharacterSpeeds()
	{
		chasingStats.correctSpeedIfZero(defaultSpeed, defaultTurnSpeed);
		runningStats.correctSpeedIfZero(defaultSpeed, defaultTurnSpeed);
		randomrunStats.correctSpeedIfZero(defaultSpeed, defaultTurnSpeed);
		freeroamStats.correctSpeedIfZero(defaultSpeed, defaultTurnSpeed);
		normalStats.correctSpeedIfZero(defaultSpeed, defaultTurnSpeed);
		idleStats.correctSpeedIfZero(defaultSpeed, defaultTurnSpeed);
		tweenStats.correctSpeedIfZero(defaultSpeed, defaultTurnSpeed);
		deadStats.correctSpeedIfZero(defaultSpeed, defaultTurnSpeed);
		attackStats.correctSpeedIfZero(defaultSpeed, defaultTurnSpeed);
		followStats.correctSpeedIfZero(defaultSpeed, defaultTurnSpeed);
		strafeStats.correctSpeedIfZero(defaultSpeed, defaultTurnSpeed);
	}

	private void resetCharacterSpeeds()
	{
		chasingStats.makeSpeedDefault();
		runningStats.makeSpeedDefault();
		randomrunStats.makeSpeedDefault();
		freeroamStats.makeSpeedDefault();
		normalStats.makeSpeedDefault();
		idleStats.makeSpeedDefault();
		tweenStats.makeSpeedDefault();
		deadStats.makeSpeedDefault();
		attackStats.makeSpeedDefault();
		followStats.makeSpeedDefault();
		strafeStats.makeSpeedDefault();
	}

	/// <summary>
	/// Normal, Idle and Attack pass their raw speed as playback speed while the others pass a
	/// relative speed; the four strafe clips share one value, and nothing changes unless
	/// modifyAnimationSpeed is on.
	/// </summary>
	private void correctAnimationSpeeds()
	{
		changeAnimationSpeed(chasingStats.animationData.STATE_ANIMATION_NAME, chasingStats.getAnimationRelativeSpeed());
		changeAnimationSpeed(runningStats.animationData.STATE_ANIMATION_NAME, runningStats.getAnimationRelativeSpeed());
		changeAnimationSpeed(randomrunStats.animationData.STATE_ANIMATION_NAME, randomrunStats.getAnimationRelativeSpeed());
		changeAnimationSpeed(freeroamStats.animationData.STATE_ANIMATION_NAME, freeroamStats.getAnimationRelativeSpeed());
		changeAnimationSpeed(normalStats.animationData.STATE_ANIMATION_NAME, normalStats.speed);
		changeAnimationSpeed(idleStats.animationData.STATE_ANIMATION_NAME, idleStats.speed);
		changeAnimationSpeed(tweenStats.animationData.STATE_ANIMATION_NAME, tweenStats.getAnimationRelativeSpeed());
		changeAnimationSpeed(deadStats.animationData.STATE_ANIMATION_NAME, deadStats.getAnimationRelativeSpeed());
		changeAnimationSpeed(attackStats.animationData.STATE_ANIMATION_NAME, attackStats.speed);
		changeAnimationSpeed(followStats.animationData.STATE_ANIMATION_NAME, followStats.getAnimationRelativeSpeed()); // change follow speed in follow state anyway
		changeAnimationSpeed(strafeStats.forwardAnimation.STATE_ANIMATION_NAME, strafeStats.getAnimationRelativeSpeed());
		changeAnimationSpeed(strafeStats.backwardAnimation.STATE_ANIMATION_NAME, strafeStats.getAnimationRelativeSpeed());
		changeAnimationSpeed(strafeStats.leftAnimation.STATE_ANIMATION_NAME, strafeStats.getAnimationRelativeSpeed());
		changeAnimationSpeed(strafeStats.rightAnimation.STATE_ANIMATION_NAME, strafeStats.getAnimationRelativeSpeed());
	}

	/// <summary>
	/// For example minimumQualityToRaycast 2 with quality level 1 turns both flags off until the
	/// quality check passes on a later reset.
	/// </summary>
	void resetRaycastsEnabled()
	{
		int quality = QualitySettings.GetQualityLevel();
		if(quality>=raycastData.minimumQualityToRaycast)
		{
			raycastData.RaycastsEnabled = true;
			raycastData.RaycastEnabledByQuality = true;
		}
		else
		{
			raycastData.RaycastsEnabled = false;
			raycastData.RaycastEnabledByQuality = false;
		}
	}

	/// <summary>
	/// A state can only switch rays off; it cannot turn them on while the quality flag is off.
	/// </summary>
	void setRaycastEnabledByState(bool areEnabled)
	{
		if(areEnabled && raycastData.RaycastEnabledByQuality)
		{
			raycastData.RaycastsEnabled = true;
		}
		else
		{
			raycastData.RaycastsEnabled = false;
		}
	}

	public void changeState(AiState newState)
	{
		StaticHelpers.Log("NPC_AI.changeState : " + newState + " Time : "+Time.time);
		// None returns before touching timers or state, so it leaves the current behaviour
		// running.
		if(newState == AiState.None)
		{
			return; // do nothing, mainly used for override base stats
		}

		startPosition = myTransform.position; // current position become state start position..


		isJumpActive = false;

		if(audioSource == null)
		{
			audioSource = audio; // if object feature an AudioSource, the audio will be played from its position
		}


		// CancelInvoke with no name stops every Invoke and InvokeRepeating on this component, so
		// all timers of the previous state end here and the new state schedules its own below.
		CancelInvoke();
		isAvoidingObstacle = false;

		// For states other than these, toggleChase(false) cancels invokes again; toggleRun with
		// false has no branch and does nothing.
		if(newState != AiState.Run && newState != AiState.Chase && newState != AiState.RandomRun)
		{
			toggleRun(false, false);
			toggleChase(false);
		}

		// A dead NPC gets no periodic checks at all.
		if(newState != AiState.Dead)
		{
			// The run check takes precedence: when it is scheduled for this state the chase check
			// is not, even if chasing is configured for it.
			if(runningStats.runningAwayCheckEnabled && runningStats.statesWhereCheck.Contains(newState))
			{
				InvokeRepeating("checkIfShouldRun", runningStats.checkFrequency, runningStats.checkFrequency);
			}
			else if(chasingStats.chasingCheckEnabled && chasingStats.statesWhereCheck.Contains(newState))
			{
				InvokeRepeating("checkIfShouldChase", chasingStats.checkFrequency, chasingStats.checkFrequency);
			}

		
			// The first stop check fires after a random delay between zero and one second, so NPCs
			// entering a state together do not all check on the same frame.
			if(idleStats.stopCheckEnabled && idleStats.statesWhereCheck.Contains(newState))
			{
				InvokeRepeating("checkIfShouldStop", Random.value, idleStats.checkFrequency);
			}
		
		
			if(randomrunStats.checkRandomrun && randomrunStats.statesWhereCheck.Contains(newState))
			{
				InvokeRepeating("checkIfShouldChangeToRandom", randomrunStats.checkFrequency, randomrunStats.checkFrequency);
			}
		}



		// This value only satisfies definite assignment; every state that gets past the None
		// return has its own case below.
		StateStatsSerializable currentBaseState = normalStats.getThisInstance();

		// Stored before the switch because changeTargetOnSphere and changeRandomDirection, called
		// from the cases, test the current state.
		state = newState;
		switch(newState)
		{

		case AiState.Normal:
			currentBaseState = normalStats.getThisInstance();
			correctBaseStateParams(currentBaseState);

			if(normalStats.useAlternateAnimation)
			{
				playAnimation(normalStats.animationData.ALT_ANIMATION_NAME, 1f, false, true);
			}
			else
			{
				playAnimation(normalStats.animationData.STATE_ANIMATION_NAME, 1f, false, true);
			}

			break;
		case AiState.Idle:
			currentBaseState = idleStats.getThisInstance();
			correctBaseStateParams(currentBaseState);

			if(idleStats.useAlternateAnimation)
			{
				playAnimation(idleStats.animationData.ALT_ANIMATION_NAME, 1f, false, true);
			}
			else
			{
				playAnimation(idleStats.animationData.STATE_ANIMATION_NAME, 1f, false, true);
			}
			break;
		case AiState.FreeRoam:
			currentBaseState = freeroamStats.getThisInstance();
			correctBaseStateParams(currentBaseState);

			// Picks the first roam waypoint at once and schedules the next change.
			playAnimation(freeroamStats.animationData.STATE_ANIMATION_NAME, freeroamStats.getAnimationRelativeSpeed(), true, true);

			changeTargetOnSphere();
			break;
		case AiState.Chase:
			currentBaseState = chasingStats.getThisInstance();
			correctBaseStateParams(currentBaseState);

			// If chasing is disabled toggleChase returns early, leaving the state Chase without
			// the chase animation.
			toggleChase(true);

			break;
		case AiState.Tween:
			currentBaseState = tweenStats.getThisInstance();
			correctBaseStateParams(currentBaseState);

			// Without a path the NPC drops to Idle; the return skips the audio and combat setup
			// here because the nested changeState already did it for Idle.
			if(tweenStats.fakePath!=null)
			{
				// The path is joined at its nearest point rather than its first.
				tweenStats.FakePathPoint = tweenStats.fakePath.getNearestPoint(myTransform.position);
				goToPosition = tweenStats.fakePath.getPoint(tweenStats.FakePathPoint);
				playAnimation(tweenStats.animationData.STATE_ANIMATION_NAME, tweenStats.getAnimationRelativeSpeed(), true, true);
			}
			else
			{
				changeState(AiState.Idle);
				return;
			}

			break;
		case AiState.Attack:
			currentBaseState = attackStats.getThisInstance();
			correctBaseStateParams(currentBaseState);

			playAnimation(attackStats.animationData.STATE_ANIMATION_NAME, attackStats.getAnimationRelativeSpeed(), false, true);

			if(attackStats.isAttackTimeLimited)
			{
				// Ends the attack after attackMaxTime by switching to stateToChangeAfterTime.
				Invoke("endAttackAfterTime", attackStats.attackMaxTime);
			}

			// The first attack fires immediately; repeated attacks then follow every
			// timeBetweenAttacks seconds.
			attack();

			if(attackStats.performAttackRecursively)
			{
				InvokeRepeating("attack", attackStats.timeBetweenAttacks, attackStats.timeBetweenAttacks);
			}
			break;
		case AiState.Follow:
			currentBaseState = followStats.getThisInstance();
			correctBaseStateParams(currentBaseState);
                
			// initialize start point
			playAnimation(followStats.animationData.STATE_ANIMATION_NAME, followStats.getAnimationRelativeSpeed(), true, true);
			// The first follow point is computed now, then recomputed every
			// constantFollowFrequency seconds.
			changeFollowPoint();
			InvokeRepeating("changeFollowPoint",followStats.constantFollowFrequency, followStats.constantFollowFrequency);
			break;

		case AiState.Run:
			currentBaseState = runningStats.getThisInstance();
			correctBaseStateParams(currentBaseState);
			// With isRandom false toggleRun calls CancelInvoke, which clears the timers scheduled
			// above for this state before the run-away direction timer starts.
			toggleRun(true, false);

			break;

		case AiState.RandomRun:
			currentBaseState = randomrunStats.getThisInstance();
			correctBaseStateParams(currentBaseState);
               
			// This animation is played without a crossfade; changeRandomDirection then reschedules
			// itself while the state stays RandomRun.
			playAnimation(randomrunStats.animationData.STATE_ANIMATION_NAME, randomrunStats.getAnimationRelativeSpeed(), true, false);
			changeRandomDirection();
			break;

		case AiState.Dead:
			currentBaseState = deadStats.getThisInstance();
			correctBaseStateParams(currentBaseState);
                
			playAnimation(deadStats.animationData.STATE_ANIMATION_NAME, deadStats.getAnimationRelativeSpeed(), true, true);

			// On death any carried collider is enabled, given a rigidbody if it has none and
			// detached.
			if(cargo!=null)
			{
				cargo.enabled = true;
				if(cargo.gameObject.GetComponent<Rigidbody>() == null)
				{
					cargo.gameObject.AddComponent<Rigidbody>();
				}
				cargo.transform.parent = null; // quick fix for switch between enemies with wind manager
			}
			break;

		case AiState.Strafing:
			currentBaseState = strafeStats.getThisInstance();
			correctBaseStateParams(currentBaseState);

			// Forward and backward collapse onto the start position here; only the no-path branch
			// spreads them out.
			strafeStats.ForwardPosition = startPosition;
			strafeStats.BackwardPosition = startPosition;

			if(strafeStats.strafePath != null)
			{
				// Compares points one unit to each side against path point 0: if the left-offset
				// point is farther, point 0 lies on the right and becomes RightPosition.
				float sqrDist = (myTransform.position - myTransform.right - strafeStats.strafePath.getPoint(0)).sqrMagnitude;
				float sqrDist2 = (myTransform.position + myTransform.right - strafeStats.strafePath.getPoint(0)).sqrMagnitude;

				if(sqrDist>sqrDist2)
				{
					strafeStats.LeftPosition = strafeStats.strafePath.getPoint(1);
					strafeStats.RightPosition = strafeStats.strafePath.getPoint(0); // right has to be the start position, so we move left first if possible iof small distance
				}
				else
				{
					strafeStats.LeftPosition = strafeStats.strafePath.getPoint(0);
					strafeStats.RightPosition = strafeStats.strafePath.getPoint(1); 
				}

				sqrDist = (myTransform.position - strafeStats.LeftPosition).sqrMagnitude;
				sqrDist2 = (myTransform.position - strafeStats.RightPosition).sqrMagnitude;

			
				// Marks the nearer endpoint as the last one visited, so changeStrafingPoint first
				// sends the NPC to the farther one.
				if(sqrDist>sqrDist2)
				{
					strafeStats.MoveDirectionType = moveDirection.Right;
				}
				else
				{
					strafeStats.MoveDirectionType = moveDirection.Left;
				}

				StaticHelpers.Log("NPC_AI.changeToStrafe.path not null");
				changeStrafingPoint();
			}
			else
			{
				// Below the required quality level spherecasts are switched off for this stats
				// block and the strafe area keeps its full size.
				if(QualityController.Instance.QualityLevel < strafeStats.minimumQualityToSpherecast)
				{
					strafeStats.useSphereCast = false;
				}

                
				calculateStrafeArea();

				// Optionally rebuilds the area, and with it the strafe point, every
				// changeStrafeDirectionTime seconds.
				if(strafeStats.changeStrafeDirection)
				{
					InvokeRepeating("calculateStrafeArea", strafeStats.changeStrafeDirectionTime, strafeStats.changeStrafeDirectionTime);
				}
			}
                
			break;
		}


		// currentAudio was set by the case above; a random frequency uses the self-rescheduling
		// playAudioRecursively, otherwise a fixed repeat starting at once.
		if(currentAudio.playAudio)
		{
			if(currentAudio.playRepeatedly)
			{
				if(currentAudio.playInRandomFrequency)
				{
					playAudioRecursively();
				}
				else
				{
					InvokeRepeating("playCurrentStateAudio",0f, currentAudio.defaultFrequency);
				}
			}
			else
			{
				playCurrentStateAudio();
			} 
			
		}


		// Death switches the combat AI off and skips detection scheduling and the catch-distance
		// fallback below.
		if(newState == AiState.Dead)
		{
			if(combatAiAvailable)
			{
				combatAI.desactivate();
			}
			return; // Dead, do not perform further checking
		}

		if(combatAiAvailable)
		{
			if(currentBaseState.overrideCombatStats)
			{
				combatAI.setCombatStatsSerial(currentBaseState.combatStats);
			}
			else
			{
				combatAI.setDefaultCombatStatsSerial();
			}

			if(currentBaseState.overrideDetectionBehaviour)
			{
				detectionBehaviour = currentBaseState.detectionBehaviour;
			}
			else
			{
				detectionBehaviour = defaultDetectionBehaviour;
			}

			if(isCombatModeOn)
			{
				combatAI.activate();
			}
			else
			{
				combatAI.desactivate();
			}

			// The visibility check interval depends on status: visible uses
			// targetVisibleVisCheckTime, found but unseen targetLostiVisCheckTime, never found
			// targetNotVisibleVisCheckTime.
			if(detectionBehaviour.checkForTargetVisibility)
			{
				float timerRegularCheckVisibility = detectionBehaviour.targetVisibleVisCheckTime;
				if(!targetDetection.targetVisible)
				{
					if(targetDetection.targetFound)
					{
						timerRegularCheckVisibility = detectionBehaviour.targetLostiVisCheckTime;
					}
					else
					{
						timerRegularCheckVisibility = detectionBehaviour.targetNotVisibleVisCheckTime;
					}
				}
				InvokeRepeating("regularVisibilityCheck", timerRegularCheckVisibility, timerRegularCheckVisibility);
				// The immediate check's result is not stored; the detection flags change only in
				// regularVisibilityCheck.
				checkIfTargetIsVisible();
			}

		}

		// Restores the inspector distance if the squared value was left at zero.
		if(requiredSqrDistanceToChangeTarget==0)
		{
			requiredSqrDistanceToChangeTarget = requiredDistanceToChangeTarget * requiredDistanceToChangeTarget;
		}

	}

	/// <summary>
	/// For example a catch distance of 3 sets the squared threshold to 9; zero or negative falls
	/// back to the value squared in Start.
	/// </summary>
	private void correctBaseStateParams(StateStatsSerializable baseStats)
	{
		if(baseStats.requiredDistanceToCatchTarget > 0)
		{
			requiredSqrDistanceToChangeTarget = Mathf.Pow( baseStats.requiredDistanceToCatchTarget, 2);
		}
		else
		{
			requiredSqrDistanceToChangeTarget = defaultRequiredSqrDistanceToChangeTarget;
		}

		currentAudio = baseStats.audio;
		currentAnimations = baseStats.animationData;

		speed = baseStats.speed;
		turnSpeed = baseStats.turnSpeed;

		setRaycastEnabledByState(baseStats.raycastEnabled);
		// Kinematic states skip the velocity write at the end of Update.
		myRigidbody.isKinematic = baseStats.isKinematicDefault;
	}

	/// <summary>
	/// Plays through the AudioSource when there is one, otherwise at the NPC's current position.
	/// </summary>
	public void playCurrentStateAudio()
	{
		if(audioSource != null)
		{
			currentAudio.playStateAudio(audioSource);
		}
		else
		{
			currentAudio.playStateAudio(myTransform.position);
		}
	}

	/// <summary>
	/// For example min 2 and max 5 with Random.value 0.5 waits 3.5 seconds; the chain continues
	/// until the next changeState cancels invokes.
	/// </summary>
	public void playAudioRecursively()
	{
		playCurrentStateAudio();
		float delayUntilNextFrequency = currentAudio.defaultFrequency;
		if(currentAudio.playInRandomFrequency)
		{
			delayUntilNextFrequency = Random.value * (currentAudio.maxFrequency - currentAudio.minFrequency) + currentAudio.minFrequency;
		}
		Invoke("playAudioRecursively", delayUntilNextFrequency);
	}

	/// <summary>
	/// The receiver gets the message with this object as argument; a missing alternate clip has
	/// length zero, so the return to the base animation is scheduled with no delay.
	/// </summary>
	public void attack()
	{
		if(attackStats.attackReceiver != null)
		{
			Send(attackStats.attackReceiver, attackStats.attackFunctionName);
		}

		if(attackStats.shoudPlayAlternateAnimationOnAttack)
		{
			// temporarily play attack animation before playing backbasic
			playAnimation(attackStats.animationData.ALT_ANIMATION_NAME, 1f, false, true, 0.1f);
			Invoke("backToBasicAnimation", getAnimationLength(attackStats.animationData.ALT_ANIMATION_NAME));
		}
	}

	public void backToBasicAnimation()
	{
		playAnimation(attackStats.animationData.STATE_ANIMATION_NAME, 1f, false, true, 0.1f);
	}

	/// <summary>
	/// Runs the current state's per-frame behaviour, then applies the velocity Moving produced.
	/// </summary>
	void Update()
	{
		correctVelocity = false;

		switch(state)
		{
		case AiState.None:
			break;
		case AiState.Normal:

			// Normal and Idle never call Moving, so the rigidbody keeps whatever velocity it
			// already has.
			if(normalStats.isFacingPlayer)
			{
				faceTarget(false);
			}
			break;

		case AiState.Dead:
                break;
		

		case AiState.Idle:
			if(idleStats.isFacingPlayer)
			{
				faceTarget(false);
			}
            break;

		case AiState.FreeRoam:

			// In limited mode a new ring point is chosen on arrival; otherwise only the timers
			// change the waypoint.
			if(freeroamStats.isFreeRoamSphereLimited) // else, running like random follosw or flee
			{
				if(checkIfTargetIsNear())
				{
					changeTargetOnSphere();
				}
			}
			Moving((goToPosition - myTransform.position).normalized, speed);
            break;

		case AiState.Chase:

			// With isCatchOnCollision set, catching happens only in OnCollisionEnter, and the NPC
			// keeps moving into the target.
			if(!chasingStats.isCatchOnCollision &&  checkIfChaseTargetIsNear()) // For speed and stopping within reaching distance if required
			{
				catchTarget();
			}
			else
			{
				// In combat mode an unseen target with no alert and no finding means no Moving
				// call, so correctVelocity stays false and the velocity is left unchanged.
				if(combatAiAvailable && isCombatModeOn)
				{
					if(targetDetection.targetVisible)
					{
						Moving((target.position - myTransform.position).normalized, chasingStats.speed);
					}
					else
					{
						if(targetDetection.targetAlert || targetDetection.targetFound)
						{
							Moving((targetDetection.lastGoToTargetPosition - myTransform.position).normalized, chasingStats.speed); // If we know the enemy has been spotted, go in the last direction seen
						}
					}
				}
				else
				{
                	Moving((target.position - myTransform.position).normalized, chasingStats.speed);
				}
			}
            
            break;

		case AiState.Attack:

			if(attackStats.shouldFaceWhenAttacking)
			{
				faceTarget(false);
			}

            break;

		case AiState.Tween:

			// Advances to the next path point once within the catch distance of the current one.
			if(checkIfTargetIsNear())
			{
				getNextPointOnPath();
			}
			Moving((goToPosition - myTransform.position).normalized, tweenStats.speed);
            break;
		case AiState.Strafing:
			if(checkIfTargetIsNear())
			{ 
				changeStrafingPoint();
			}

			// Strafing moves without turning along its path, so facing the target is a separate
			// step that a frozen rotation skips.
			Moving((goToPosition - myTransform.position).normalized, strafeStats.speed, false);
			if(!strafeStats.isRotationFrozen)
			{
				faceTarget(false);
			}
            break;

		case AiState.Follow:

                // For example a threshold of 1.5 with the NPC at height 0 and the waypoint at 2
                // triggers a jump, if the cooldown has passed and no jump is active.
                if(goToPosition.y > myTransform.position.y + followStats.jumpHeightThreshold && Time.time > nextJumpPossibleTime && followStats.jumpPossible && !isJumpActive)
				{
					jump(followStats.jumpVeloMin, followStats.jumpVeloMax, followStats.jumpMinTimeRange, followStats.jumpMaxTimeRange);
               	}

				// TempFollowSpeed comes from changeFollowPoint, sized to reach the waypoint in one
				// follow interval.
				Moving((goToPosition - myTransform.position).normalized, followStats.TempFollowSpeed);
                
            break;

		case AiState.Run:  
			// A missing target returns from Update entirely, skipping the velocity step.
			if(target==null)
			{
				return;
			}
			// The random variant follows waypoints from changeRandomRunAwayDirection; the other
			// moves straight away from the target.
			if(runningStats.isRunRandom)
			{
				Moving((goToPosition - myTransform.position).normalized, runningStats.speed);
			}
			else
			{
				Moving((myTransform.position - target.position).normalized, runningStats.speed);
			}
            break;
		case AiState.RandomRun:   
			Moving((goToPosition - myTransform.position).normalized, randomrunStats.speed);
            break;
		}

		if(myRigidbody.isKinematic)
		{
			return;
		}
		if(correctVelocity)
		{
			// Only walkers have their velocity written.
			if(movementType == MovementType.Walking)
			{
				desiredVelocity.y = myRigidbody.velocity.y; // keep same gravity so that not get off the ground
				myRigidbody.velocity = desiredVelocity;
			}
		}

	}

	/// <summary>
	/// Adds a random upward speed between minVelo and maxVelo, blocks the next jump for a random
	/// minTime to maxTime, and lets endJump clear the flag after one second.
	/// </summary>
	public void jump(float minVelo, float maxVelo, float minTime, float maxTime)
	{
		Vector3 velocity = myRigidbody.velocity;
		velocity.y += Random.Range(minVelo, maxVelo);
		myRigidbody.velocity = velocity;
		isJumpActive = true;
		nextJumpPossibleTime = Time.time + Random.Range(minTime, maxTime);
		Invoke("endJump", 1f);
	}

	public void endJump()
	{
		isJumpActive = false;
	}

	/// <summary>
	/// Snaps the facing to the target at once; the private overload with false turns gradually
	/// instead.
	/// </summary>
	public void faceTarget()
	{
		Vector3 targetDirTmp = target.position - myTransform.position;
		if(movementType == MovementType.Walking)
		{
			targetDirTmp.y = 0; // to prevent the ghost to face up and lose its position motor
		}
		myTransform.forward = targetDirTmp;
	}

	/// <summary>
	/// Advances the tween path index and moves the waypoint to that point.
	/// </summary>
	private void getNextPointOnPath()
	{
		tweenStats.FakePathPoint = tweenStats.fakePath.getNextPoint(tweenStats.FakePathPoint);
		goToPosition = tweenStats.fakePath.getPoint(tweenStats.FakePathPoint);
	}

	/// <summary>
	/// Lays out four points around startPosition: for example side 3 and forward 2 give side points
	/// 3 units either way and forward and backward points 2 units ahead and behind, along the NPC's
	/// axes when rotation is frozen or the horizontal direction to the target otherwise.
	/// </summary>
	private void calculateStrafeArea()
	{
		Vector3 targetRight;
		Vector3 targetForward;

		if(strafeStats.isRotationFrozen)
		{
			targetRight = -myTransform.right;
			targetForward = myTransform.forward;
		}
		else
		{
			targetForward = target.position - myTransform.position;
			targetForward.y = 0;
			targetForward = targetForward.normalized;
			targetRight = -Vector3.Cross(targetForward, Vector3.up); // strafe to left and right, not up !!
		}

		strafeStats.ForwardPosition = startPosition + targetForward*strafeStats.strafeMaxDistanceForward;
		strafeStats.BackwardPosition = startPosition - targetForward*strafeStats.strafeMaxDistanceForward;

		strafeStats.LeftPosition = startPosition + targetRight*strafeStats.strafeMaxDistanceSide;
		strafeStats.RightPosition = startPosition - targetRight*strafeStats.strafeMaxDistanceSide;

		// Spherecasts pull each point in front of any wall in the way; a zero distance on an axis
		// skips that axis.
		if(strafeStats.useSphereCast)
		{


			LayerMask tmpMask = raycastData.navigationMask;
			if(strafeStats.useStrafeMaskInsteadNavi)
			{
				tmpMask = strafeStats.strafeAreaMask;
			}

			if(strafeStats.strafeMaxDistanceForward>0)
			{
				strafeStats.ForwardPosition = correctStrafePositionBySpherecast(strafeStats.ForwardPosition, strafeStats.strafeMaxDistanceForward, targetForward, tmpMask);
				strafeStats.BackwardPosition = correctStrafePositionBySpherecast(strafeStats.BackwardPosition, strafeStats.strafeMaxDistanceForward, -targetForward, tmpMask);
			}

			if(strafeStats.strafeMaxDistanceSide > 0)
			{
				strafeStats.LeftPosition = correctStrafePositionBySpherecast(strafeStats.LeftPosition, strafeStats.strafeMaxDistanceSide, targetRight, tmpMask);
				strafeStats.RightPosition = correctStrafePositionBySpherecast(strafeStats.RightPosition, strafeStats.strafeMaxDistanceSide, -targetRight, tmpMask);
			}
		}


		// Picks the first point inside the new area right away.
		changeStrafingPoint();


	}

	/// <summary>
	/// Casts a sphere from startPosition, raised by sphereCastHeight, along the direction; on a hit
	/// the point moves to hit.point plus the normal times the radius, otherwise the original point
	/// is returned unchanged.
	/// </summary>
	private Vector3 correctStrafePositionBySpherecast(Vector3 origPosition, float tmpDist, Vector3 origDirection, LayerMask tmpMask)
	{
		if(Physics.SphereCast(startPosition+Vector3.up*strafeStats.sphereCastHeight, strafeStats.sphereRadius, origDirection, out hit, tmpDist, tmpMask))
		{
			origPosition = hit.point + hit.normal*strafeStats.sphereRadius;
		}
		return origPosition;
	}



	private void changeStrafingPoint()
	{
		// With a path the NPC alternates between the two endpoints on each arrival.
		if(strafeStats.strafePath != null)
		{
			if(strafeStats.MoveDirectionType == moveDirection.Left)
			{
				goToPosition = strafeStats.RightPosition;
				strafeStats.MoveDirectionType = moveDirection.Right;
			}
			else
			{
				goToPosition = strafeStats.LeftPosition;
				strafeStats.MoveDirectionType = moveDirection.Left;
			}
		}
		else
		{
			goToPosition = startPosition;
			if(strafeStats.strafeMaxDistanceSide > 0)
			{
				// A random blend along the side span: for example sides at x minus 3 and plus 3
				// with Random.value 0.25 give x minus 1.5.
				goToPosition = strafeStats.LeftPosition + Random.value*(strafeStats.RightPosition - strafeStats.LeftPosition);
			}
			Vector3 tmpForward = Vector3.zero;
			if(strafeStats.strafeMaxDistanceForward > 0)
			{
				// A second random blend along the forward span, taken relative to startPosition
				// and added as an offset.
				tmpForward = strafeStats.BackwardPosition + Random.value*(strafeStats.ForwardPosition - strafeStats.BackwardPosition);
				tmpForward -= startPosition;
				goToPosition+=tmpForward;
			}
			Debug.DrawLine(myTransform.position, goToPosition, Color.cyan, 1);
			// Chooses Right when the new point is nearer LeftPosition than the NPC now is, then
			// changes to Forward or Backward when the point lies nearer a spot one unit ahead or
			// behind than one unit to the side.
			if((goToPosition-strafeStats.LeftPosition).sqrMagnitude < (myTransform.position - strafeStats.LeftPosition).sqrMagnitude)
			{
				strafeStats.MoveDirectionType = moveDirection.Right;
				if((goToPosition-myTransform.position-myTransform.forward).sqrMagnitude < (goToPosition-myTransform.position-myTransform.right).sqrMagnitude)
				{
					strafeStats.MoveDirectionType = moveDirection.Forward; // more than 90° desired transform
				}
				else if((goToPosition-myTransform.position+myTransform.forward).sqrMagnitude < (goToPosition-myTransform.position-myTransform.right).sqrMagnitude)
				{
					strafeStats.MoveDirectionType = moveDirection.Backward;
				}

			}
			else
			{
				strafeStats.MoveDirectionType = moveDirection.Left;
				if((goToPosition-myTransform.position-myTransform.forward).sqrMagnitude < (goToPosition-myTransform.position+myTransform.right).sqrMagnitude)
				{
					strafeStats.MoveDirectionType = moveDirection.Forward; // more than 90° desired transform
				}
				else if((goToPosition-myTransform.position+myTransform.forward).sqrMagnitude < (goToPosition-myTransform.position+myTransform.right).sqrMagnitude)
				{
					strafeStats.MoveDirectionType = moveDirection.Backward;
				}
			}
			// A random strafe speed goes into both the stats and the shared speed, so Moving and
			// the animation use it.
			if(strafeStats.isSpeedRandom)
			{
				strafeStats.speed = Random.Range(strafeStats.minSpeed, strafeStats.maxSpeed);
				speed = strafeStats.speed;
			}
		}

		playStrafeAnimation(strafeStats.MoveDirectionType, speed);
	}

	/// <summary>
	/// The defaultSpeed parameter hides the field; callers pass the current speed so each clip's
	/// playback speed matches it.
	/// </summary>
	private void playStrafeAnimation(moveDirection moveDirType, float defaultSpeed)
	{
		switch(moveDirType)
		{
		case moveDirection.Left:
			playAnimation(strafeStats.leftAnimation.STATE_ANIMATION_NAME, strafeStats.getAnimationRelativeSpeed(defaultSpeed, strafeStats.leftAnimation), true, true, strafeStats.crossFadeTime);
			break;
		case moveDirection.Right:
			playAnimation(strafeStats.rightAnimation.STATE_ANIMATION_NAME, strafeStats.getAnimationRelativeSpeed(defaultSpeed, strafeStats.rightAnimation), true, true, strafeStats.crossFadeTime);
			break;
		case moveDirection.Forward:
			playAnimation(strafeStats.forwardAnimation.STATE_ANIMATION_NAME, strafeStats.getAnimationRelativeSpeed(defaultSpeed, strafeStats.forwardAnimation), true, true, strafeStats.crossFadeTime);
			break;
		case moveDirection.Backward:
			playAnimation(strafeStats.backwardAnimation.STATE_ANIMATION_NAME, strafeStats.getAnimationRelativeSpeed(defaultSpeed,strafeStats.backwardAnimation), true, true, strafeStats.crossFadeTime);
			break;
		}
	}

	/// <summary>
	/// Casts along the current forward from shoulder height; dir only sets the shoulder axis, and
	/// the left, right and middle rays are tried in that order.
	/// </summary>
	public bool raycastObstacles(Vector3 dir, out RaycastHit hitInfo, bool useMiddleRay) // raycast for obstacles
	{
		Vector3 right = Vector3.Cross(dir, myTransform.up);
		Vector3 leftShoulderPos = myTransform.position - right*raycastData.shoulderMultiplier + myTransform.up*raycastData.enemyHeight; // ray on left shoulder
		Vector3 rightShoulderPos = myTransform.position + right*raycastData.shoulderMultiplier + myTransform.up*raycastData.enemyHeight; // ray on right shoulder
		Vector3 middlePos = (leftShoulderPos + rightShoulderPos)/2;

		// Because the checks form an else-if chain, a left-shoulder hit on an excluded layer ends
		// the test with false without casting the other rays.
		if(Physics.Raycast(leftShoulderPos, myTransform.forward, out hitInfo, raycastData.rayDistance, raycastData.navigationMask))
		{
			Debug.DrawLine(leftShoulderPos, hit.point, Color.red);
			// Bit test on the layer: for example layer 8 gives 256, and a nonzero result against
			// navigationDisabledMask means the hit does not count.
			if((1 << hitInfo.collider.gameObject.layer & raycastData.navigationDisabledMask.value) == 0)
			{
				lastHitShoulder = -1;
				return true;
			}
		}
		else if(Physics.Raycast(rightShoulderPos, myTransform.forward, out hitInfo, raycastData.rayDistance, raycastData.navigationMask))
		{
			Debug.DrawLine(rightShoulderPos, hit.point, Color.red);
			if((1 << hitInfo.collider.gameObject.layer & raycastData.navigationDisabledMask.value) == 0)
			{
				lastHitShoulder = 1; 
				return true;
			}
		}
		else if(useMiddleRay && Physics.Raycast(middlePos, myTransform.forward, out hitInfo, raycastData.rayDistance, raycastData.navigationMask))
		{
			Debug.DrawLine(rightShoulderPos, hit.point, Color.blue);
			if((1 << hitInfo.collider.gameObject.layer & raycastData.navigationDisabledMask.value) == 0)
			{
				lastHitShoulder = 0; // middle
				return true;
			}
		}
		else
		{
			Debug.DrawRay(leftShoulderPos, myTransform.forward*raycastData.rayDistance, Color.yellow);
			Debug.DrawRay(rightShoulderPos, myTransform.forward*raycastData.rayDistance, Color.yellow);
			if(useMiddleRay)
			{
				Debug.DrawRay(middlePos, myTransform.forward*raycastData.rayDistance, Color.yellow);
			}
			return false;
		}
		return false;

	}

	/// <summary>
	/// Rotating variant, used by every state except strafing.
	/// </summary>
	private void Moving(Vector3 lookDirection, float desiredSpeed)
	{
		Moving(lookDirection, desiredSpeed, true);
	}

	private void Moving(Vector3 lookDirection, float desiredSpeed, bool shouldRotate)
	{
		lookDirection.y = 0;
		Vector3 flatMoving;

		if(shouldRotate)
		{
			// Turns a fraction of the way each frame: for example turnSpeed 4 and a 0.02 second
			// frame move 0.08 of the way from forward to the wanted direction.
			flatMoving = Vector3.Slerp(myTransform.forward, lookDirection, turnSpeed * Time.deltaTime);
		}
		else
		{
			flatMoving = lookDirection;
		}
		Vector3 flatForward = myTransform.forward; // For angle if we are obsolutly needing to change  transform direction to avoid obstacles
		if(shouldRotate)
		{
			flatForward = flatMoving;
		}
		
		bool canChangeDir = true;


		// An active sidestep ends once the remaining angle is below turnSpeed times the frame
		// time; until then the NPC keeps turning toward desiredDirection.
		if(isAvoidingObstacle)
		{
			float angle = Vector3.Angle(myTransform.forward, desiredDirection);
		

			if(angle < turnSpeed * Time.deltaTime)
			{
				flatMoving = desiredDirection;
				canChangeDir = true;
				isAvoidingObstacle = false;
			}
			else // we have to change dir of more than turnspeed * time.deltatime , so change forward arduously
			{
				canChangeDir = false;
				flatMoving = Vector3.Slerp(myTransform.forward, desiredDirection, (Time.deltaTime * turnSpeed * Mathf.Rad2Deg / angle));
			}
		}
		else
		{
			// Runs only while rays are enabled; when rotating, a second cast along the current
			// forward must also hit before a sidestep is chosen.
			if(raycastData.RaycastsEnabled && raycastObstacles(flatMoving, out hit, raycastData.shouldUseMiddleRay))
			{
				if(shouldRotate)
				{
					if(raycastObstacles(myTransform.forward, out hit, raycastData.shouldUseMiddleRay))
					{
						canChangeDir = false;
						flatMoving = myTransform.forward;
						// The cross product of up and the wall normal gives a horizontal direction
						// along the wall; which shoulder hit picks which of the two directions.
						if(lastHitShoulder == -1)
						{
							lookDirection = Vector3.Cross(myTransform.up, hit.normal);
						}
						else
						{
							lookDirection = Vector3.Cross(hit.normal, myTransform.up);
						}
						Debug.DrawLine(myTransform.position, myTransform.position+lookDirection*5,Color.red);
						isAvoidingObstacle = true; 
						desiredDirection = lookDirection;
						float angle = Vector3.Angle(myTransform.forward, desiredDirection);
						if(angle < turnSpeed * Time.deltaTime)
						{
							flatMoving = desiredDirection;
							canChangeDir = true;
							isAvoidingObstacle = false;
						}
						else
						{
							flatMoving = Vector3.Slerp(myTransform.forward, desiredDirection, (Time.deltaTime * turnSpeed * angle/360));
						}
					}
				}
			}
		}


		flatMoving.y = 0;
		Quaternion newRotation;

		if(shouldRotate)
		{
			// Rotating moves along the new facing; the non-rotating branch uses the flat direction
			// directly so a strafing NPC can move sideways.
			newRotation = Quaternion.LookRotation(flatMoving);
			myTransform.rotation = newRotation;
			desiredVelocity = myTransform.forward*desiredSpeed;
		}
		else
		{
			desiredVelocity = flatMoving*desiredSpeed;
		}

        // Close to the target while turning sharply, speed is scaled by the cosine of the turn:
        // for example 60 degrees halves it, and twice the squared catch distance means about 1.41
        // times the catch distance.
        if(state == AiState.Chase)
        {
			float testAngle = Vector3.Angle(flatMoving, lookDirection);
			if(testAngle>45f)
			{
				if((target.position-myTransform.position).sqrMagnitude < (2*chasingStats.requiredSqrDistanceToCatchTarget))
				{
					desiredVelocity = myTransform.forward*desiredSpeed*Mathf.Cos(testAngle * Mathf.Deg2Rad);
				}
			}
        }
		correctVelocity = true;
	}


	/// <summary>
	/// Only swaps the target; the state is unchanged until the parameterless overload or a check
	/// enters Chase.
	/// </summary>
	public void chaseObject(Transform newTarget)
	{
		target = newTarget; // only point public for now, will be needed for the first person controller
	}

	public void chaseObject()
	{
		changeState(AiState.Chase);
	}

	/// <summary>
	/// Calls outside Chase are ignored, so collisions in other states do nothing.
	/// </summary>
	public void catchTarget()
	{
		if(state != AiState.Chase)
		{
			return;
		}


		if(chasingStats.catchReceiver != null)
		{
			Send(chasingStats.catchReceiver, chasingStats.catchFunctionName);
		}

		// If the follow-up state is Chase the NPC stays, and while it remains in range Update
		// calls this again on each frame.
		if(chasingStats.stateToChangeAfterCatch != AiState.Chase)
		{ // If not wished to continue chasing, change state
			changeState(chasingStats.stateToChangeAfterCatch);
		}
		// else remains in chase state but call catchReceiver function
		
	}

	/// <summary>
	/// Scheduled by the Attack entry when the attack time is limited.
	/// </summary>
	public void endAttackAfterTime()
	{
		changeState(attackStats.stateToChangeAfterTime);
	}

	void Send(GameObject receiver_, string fn)
	{
		if(string.IsNullOrEmpty(fn)) // if no method as been set, stop the send before raising error
			return;
		
		// A missing receiver sends the message to this NPC's own object; DontRequireReceiver keeps
		// a missing method from raising an error.
		if(receiver_ == null)
			receiver_ = gameObject;
		
		receiver_.SendMessage(fn, gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Scheduled repeatedly by changeState; both flags are checked again because they can change
	/// after scheduling.
	/// </summary>
	void checkIfShouldChase()
	{
		if(!chasingStats.chasingEnabled || !chasingStats.chasingCheckEnabled)
		{
			return;
		}
		if(checkIfTargetIsVisible())
		{
			changeState(AiState.Chase);
		}
		
	}

	void checkIfShouldRun()
	{
		if(!runningStats.runningAwayCheckEnabled || !runningStats.runningAwayEnabled)
		{
			return;
		}
		if(checkIfTargetIsVisible())
		{
			changeState(AiState.Run);
		}
	}

	/// <summary>
	/// Uses the eyes component when present; otherwise the target only needs to be within sight
	/// distance, whatever lies between.
	/// </summary>
	private bool checkIfTargetIsVisible()
	{

		if(eyes)
		{
			return eyes.checkVisibility();
		}

		return ((target.position - myTransform.position).sqrMagnitude < sqrSight);
	}

	/// <summary>
	/// Records sightings and raises the gained and lost events on transitions between checks.
	/// </summary>
	private void regularVisibilityCheck()
	{
		bool wasVisible = targetDetection.targetVisible;
		bool wasFound = targetDetection.targetFound;

		if(checkIfTargetIsVisible())
		{
			targetDetection.saveVisible(target.position, Time.time);
			if(!wasVisible)
			{
				targetVisibilityGained();
			}
		}
		else
		{
			// Loss needs the target to have been found and visible before: lostAfterTime zero or
			// less loses it on the first miss, while 3 seconds with a last sighting at time 10
			// loses it at the first check after 13.
			if(wasFound && wasVisible)
			{
				if(detectionBehaviour.lostAfterTime <= 0 || Time.time - targetDetection.lastSeenTargetTime > detectionBehaviour.lostAfterTime)
				{
					targetDetection.saveLost(); // lost because not seen for a period
					targetLost();
				}
			}
		}
	}

	

	/// <summary>
	/// A positional alert uses stateToChangeWhenAlert and a non-positional one
	/// stateToChangeWhenAlertFriendly, while combatModeWhenAlert applies to both.
	/// </summary>
	private void targetAlert()
	{
		if(state == AiState.Dead)
		{
			return;
		}

		if(targetDetection.isAlertWithPosition)
		{
			// When the combat mode changes and no new state is set, the current state is
			// re-entered so the combat AI and timers follow the new mode.
			if(isCombatModeOn != detectionBehaviour.combatModeWhenAlert)
			{
				isCombatModeOn = detectionBehaviour.combatModeWhenAlert;
				if(detectionBehaviour.stateToChangeWhenAlert == AiState.None)
				{
					changeState(state); // override modfied variables
				}
			}
			if(detectionBehaviour.stateToChangeWhenAlert != AiState.None)
			{
				changeState(detectionBehaviour.stateToChangeWhenAlert);
			}
		}
		else
		{
			if(isCombatModeOn != detectionBehaviour.combatModeWhenAlert)
			{
				isCombatModeOn = detectionBehaviour.combatModeWhenAlert;
				if(detectionBehaviour.stateToChangeWhenAlertFriendly == AiState.None)
				{
					changeState(state); // override modfied variables
				}
			}
			if(detectionBehaviour.stateToChangeWhenAlertFriendly != AiState.None)
			{
				changeState(detectionBehaviour.stateToChangeWhenAlertFriendly);
			}
		}
	}

	/// <summary>
	/// Same pattern as targetAlert, using the found settings of the detection behaviour.
	/// </summary>
	public void targetVisibilityGained()
	{
		if(state == AiState.Dead)
		{
			return;
		}
		if(isCombatModeOn != detectionBehaviour.combatModeWhenFound)
		{
			isCombatModeOn = detectionBehaviour.combatModeWhenFound;
			if(detectionBehaviour.stateToChangeWhenFound == AiState.None)
			{
				changeState(state); // override modfied variables
			}
		}
		if(detectionBehaviour.stateToChangeWhenFound != AiState.None)
		{
			changeState(detectionBehaviour.stateToChangeWhenFound);
		}
	}

	/// <summary>
	/// Removes the NPC from the radar, applies the lost settings, then clears both alert flags
	/// after any state change.
	/// </summary>
	private void targetLost()
	{
		if(state == AiState.Dead)
		{
			return;
		}
		EnemyRadar.Instance.removeEnemyFromRadar(myTransform);

		if(isCombatModeOn != detectionBehaviour.combatModeWhenLost)
		{
			isCombatModeOn = detectionBehaviour.combatModeWhenLost;
			if(detectionBehaviour.stateToChangeWhenLost == AiState.None)
			{
				changeState(state); // override modfied variables
			}
		}
		if(detectionBehaviour.stateToChangeWhenLost != AiState.None)
		{
			changeState(detectionBehaviour.stateToChangeWhenLost);
		}

		targetDetection.isAlertWithPosition = false;
		targetDetection.targetAlert = false;

	}

	/// <summary>
	/// Every play and speed helper goes through this, so an empty name or a missing clip is skipped
	/// quietly.
	/// </summary>
	public bool isAnimationKeyOk(string animationName)
	{
		if(animationName == null || animationName == string.Empty)
		{
			return false;
		}
		if(_animation[animationName] == null)
		{
			return false;
		}
		return true;
	}

	public float getAnimationLength(string name)
	{
		if(isAnimationKeyOk(name))
		{
			return _animation[name].length;
		}
		return 0;
	}

	/// <summary>
	/// Sets the ratio of character speed to clip base speed: for example 6 against 4 plays at 1.5.
	/// </summary>
	public void changeAnimationSpeed(string name, float characterSpeed, float baseSpeed)
	{
		if(modifyAnimationSpeed && isAnimationKeyOk(name))
		{
			_animation[name].speed = characterSpeed/baseSpeed;
		}
	}

	public void changeAnimationSpeed(string name, float animationSpeed)
	{
		if(modifyAnimationSpeed && isAnimationKeyOk(name))
		{
			_animation[name].speed = animationSpeed;
		}
	}

	/// <summary>
	/// Takes an explicit crossfade time; the four-argument overload uses the default CrossFade
	/// duration.
	/// </summary>
	public void playAnimation(string name, float speed, bool modifySpeed, bool crossFade, float crossFadeTime)
	{
		if(isAnimationKeyOk(name))
		{
			if(modifyAnimationSpeed && modifySpeed)
			{
				_animation[name].speed = speed;
			}
			
			if(crossFade)
			{
				_animation.CrossFade(name, crossFadeTime);
			}
			else
			{
				_animation.Play(name);
			}
		}
	}

	public void playAnimation(string name, float speed, bool modifySpeed, bool crossFade)
	{
		if(isAnimationKeyOk(name))
		{
			if(modifyAnimationSpeed && modifySpeed)
			{
				_animation[name].speed = speed;
			}
			
			if(crossFade)
			{
				_animation.CrossFade(name);
			}
			else
			{
				_animation.Play(name);
			}


		}
	}

	public void changeFollowPoint()
	{
		// With no follow object the target is stored as the follow object; with neither the NPC
		// drops to Idle.
		if(followStats.followObject == null)
		{
            if(target!=null)
            {
                followStats.followObject = target;
            }
            else
            {
                changeState(AiState.Idle);
				return;
            }
		}

		bool usesSpeed = false;
		// Lead prediction needs a rigidbody on the followed object; without one the waypoint is
		// the plain position.
		if(followStats.adjustForObjectSpeed)
		{
			followStats.FollowRigidboby = followStats.followObject.rigidbody;
			if (followStats.FollowRigidboby != null)
			{
				usesSpeed = true;
			}
		}
		
		if(movementType == MovementType.Walking)
		{
			if(followStats.randomFollow)
			{
				// Normalizing the circle sample places the point on the circle's edge, exactly
				// followRandomRadius away, rather than inside it.
				Vector2 insideCircle = Random.insideUnitCircle;
				// The offset is horizontal, around the followed object.
				goToPosition = followStats.followObject.position + new Vector3(insideCircle.x,0f,insideCircle.y).normalized*followStats.followRandomRadius;
			}
			else
			{
				goToPosition = followStats.followObject.position;
			}
			if(usesSpeed)
			{
				// Leads the object by velocity times the follow interval times a random factor:
				// for example 5 units per second, 0.5 seconds and factor 1 put the point 2.5 units
				// ahead.
				goToPosition += Random.Range(followStats.followForwardMin, followStats.followForwardMax)*followStats.FollowRigidboby.velocity*followStats.constantFollowFrequency;
			}  
		}
		
		// Flying samples inside the sphere without normalizing; types other than Walking and
		// Flying keep the previous waypoint.
		if(movementType == MovementType.Flying)
		{
			if(followStats.randomFollow)
			{
				Vector3 insideSphere = Random.insideUnitSphere;
				goToPosition = followStats.followObject.position + insideSphere*followStats.followRandomRadius;
			}
			else
			{
				goToPosition = followStats.followObject.position;
			}
		}
		
		
		

		// Speed needed to arrive within one interval: for example 6 units over 0.5 seconds gives
		// 12; the animation ratio is set from this value before the cap below.
		followStats.TempFollowSpeed = (goToPosition - myTransform.position).magnitude/ followStats.constantFollowFrequency; 

		if(animation[followStats.animationData.STATE_ANIMATION_NAME]!=null && modifyAnimationSpeed)
		{
			animation[followStats.animationData.STATE_ANIMATION_NAME].speed = followStats.TempFollowSpeed / followStats.speed;
		}
		if(followStats.TempFollowSpeed > followStats.followMaxSpeed)
		{ // No need for calculation if already maxSpeed
			followStats.TempFollowSpeed = followStats.followMaxSpeed;
		}

	}

	/// <summary>
	/// Switches to RandomRun once the target is farther than randomRunDistance, compared squared.
	/// </summary>
	void checkIfShouldChangeToRandom()
	{
		if((target.position - myTransform.position).sqrMagnitude > randomrunStats.SqrRandomRunDistance)
		{
			changeState(AiState.RandomRun);
		}
	}
	
	/// <summary>
	/// Switches to Idle once the target is farther than the idle maxDistance, compared squared.
	/// </summary>
	void checkIfShouldStop()
	{
		if((target.position - myTransform.position).sqrMagnitude > idleStats.SqrMaxDistance)
		{
			changeState(AiState.Idle);
		}
	}

	bool checkIfTargetIsNear()
	{
		if(movementType == MovementType.Walking)
		{
			// This change persists, so for walkers the stored waypoint keeps the NPC's height
			// afterwards.
			goToPosition.y = myTransform.position.y; // To calc sqrMagnitude we set all y pos to the same so that the height of levels differences is not a problem
		}

		if((myTransform.position - goToPosition).sqrMagnitude < requiredSqrDistanceToChangeTarget)
		{
			return true;
		}
		return false;
	}

	bool checkIfChaseTargetIsNear()
	{
		// Uses the chase stats' own squared distance rather than the shared
		// requiredSqrDistanceToChangeTarget.
		if((myTransform.position - target.position).sqrMagnitude < chasingStats.requiredSqrDistanceToCatchTarget)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Kills from this overload count toward level progress.
	/// </summary>
	public void die(BulletBase bulletThatKilled)
	{
		StaticHelpers.Log("NPC_AI> DIE DIE DIE DIE DIE ------------------ DIE DIE");
		die(true, bulletThatKilled);
	}

	public void die(bool countToProgress, BulletBase bulletThatKilled)
	{ // if they were not spawned in a spawn system, they will not count as kills and wont even trigger the level completed detection, considering it happens only when not countToProgress
		// The Dead check makes repeated calls do nothing after the first.
		if(state != AiState.Dead)
		{
			// Entering Dead first stops all timers and the combat AI before the NPC leaves the
			// controller and the counters.
			changeState(AiState.Dead);
			NPCController.Instance.removeNPC(this);

			if(headTransform==null)
			{
				headTransform = myTransform;
			}

			if(countToProgress)
			{
				
				LevelProgressController.Instance.addEnemiesKilled(headTransform, bulletThatKilled);
			}

			EnemyRadar.Instance.removeEnemyFromRadar(myTransform);

			if(BOSS)
			{
				LevelProgressController.Instance.levelCompleted(); // if boss, complete the level
			}

			if(collider)
			{
				// With the collider disabled, the spawn point is told directly, through its
				// OnTriggerExit, that the NPC has left its zone.
				collider.enabled = false;
				if(spawnPointToReactivateUponDeath)
				{
					spawnPointToReactivateUponDeath.OnTriggerExit(collider); // do the stuff that we want to be done if the ai ever gets out of trigger zone !!
				}
			}

		}
	}

	/// <summary>
	/// Enabling plays the chase animation and releases any cargo; disabling cancels every invoke on
	/// this component.
	/// </summary>
	public void toggleChase(bool willChase)
	{
		if(willChase)
		{
			if(!chasingStats.chasingEnabled)
			{
				return;
			}
			if(cargo!=null)
			{
				cargo.enabled = true;
				if(cargo.gameObject.GetComponent<Rigidbody>() == null)
				{
					cargo.gameObject.AddComponent<Rigidbody>();
				}
				cargo.transform.parent = null; // quick fix for switch between enemies with wind manager
			}
			playAnimation(chasingStats.animationData.STATE_ANIMATION_NAME, 1f, false, true);
		}
		else
		{
			CancelInvoke();
		}
	}

	public void toggleRun(bool willRun, bool isRandom)
	{
		if(willRun)
		{
			if(!runningStats.runningAwayEnabled)
			{
				return;
			}
			if(cargo!=null)
			{
				cargo.enabled = true;
				if(cargo.gameObject.GetComponent<Rigidbody>() == null)
				{
					cargo.gameObject.AddComponent<Rigidbody>();
				}
				cargo.transform.parent = null; // quick fix for switch between enemies with wind manager
			}
			// Plays at run speed over the clip's base speed: for example 8 against 4 plays at
			// double speed.
			playAnimation(runningStats.animationData.STATE_ANIMATION_NAME, runningStats.speed/runningStats.animationData.baseSpeed, true, true);

			if(isRandom)
			{
				// changeRandomDirection acts only in RandomRun or unlimited FreeRoam, so in other
				// states this branch sets no waypoint.
				changeRandomDirection();
			}
			else
			{
				CancelInvoke();
				if(runningStats.isRunRandom)
				{
					changeRandomRunAwayDirection();
				}
			}
		}
	}

	public void changeTargetOnSphere()
	{
		// Cancels its own pending call first, because Update also calls this on arrival, which
		// leaves one timer pending.
		CancelInvoke("changeTargetOnSphere");
		if(movementType == MovementType.Walking)
		{
			Vector2 randomPos = Random.insideUnitCircle;
			if(state == AiState.FreeRoam)
			{
				if(freeroamStats.isFreeRoamSphereLimited)
				{
					// The normalized sample puts the waypoint on a ring exactly
					// freeRoamLimitDistance from startPosition, re-picked after runRandomMaxTime
					// even if not reached.
					goToPosition = startPosition + new Vector3(randomPos.x,0,randomPos.y).normalized*freeroamStats.freeRoamLimitDistance;
					Invoke("changeTargetOnSphere", freeroamStats.runRandomMaxTime);
				}
				else
				{ // if not limited, we change state pretty often to change the direction
					goToPosition = startPosition + new Vector3(randomPos.x,0,randomPos.y).normalized*freeroamStats.runRandomRadius;
					Invoke("changeTargetOnSphere", freeroamStats.runRandomMinTime+ Random.value*(freeroamStats.runRandomMaxTime-freeroamStats.runRandomMinTime));
				}
			}
		}
		else if(movementType == MovementType.Flying)
		{
			// Flying picks a point inside the sphere and does not reschedule itself.
			Vector3 randomPos = Random.insideUnitSphere;
			goToPosition = startPosition + randomPos*freeroamStats.freeRoamLimitDistance;
		}
	}

	public void changeRandomDirection()
	{
		if(state == AiState.RandomRun)
		{
			if(movementType == MovementType.Walking)
			{
				// The waypoint lies speed times runRandomMaxTime away: for example 3 seconds at 4
				// units per second is 12 units in a random horizontal direction.
				goToPosition = myTransform.position + new Vector3(Random.value-0.5f,0, Random.value-0.5f).normalized*randomrunStats.runRandomMaxTime*randomrunStats.speed;
			}
			else if(movementType == MovementType.Flying)
			{
				goToPosition = myTransform.position + new Vector3(Random.value-0.5f, Random.value-0.5f, Random.value-0.5f).normalized*randomrunStats.runRandomMaxTime*randomrunStats.speed; 
			}
			// Reschedules after a random delay between runRandomMinTime and runRandomMaxTime; when
			// the state no longer matches either branch, nothing is rescheduled and the chain
			// stops.
			Invoke("changeRandomDirection", Random.value*(randomrunStats.runRandomMaxTime-randomrunStats.runRandomMinTime) + randomrunStats.runRandomMinTime);
		}
		else if(state == AiState.FreeRoam && !freeroamStats.isFreeRoamSphereLimited)
		{
			if(movementType == MovementType.Walking)
			{
				goToPosition = myTransform.position + new Vector3(Random.value-0.5f,0, Random.value-0.5f).normalized*freeroamStats.runRandomMaxTime*freeroamStats.speed;
			}
			else if(movementType == MovementType.Flying)
			{
				goToPosition = myTransform.position + new Vector3(Random.value-0.5f, Random.value-0.5f, Random.value-0.5f).normalized*freeroamStats.runRandomMaxTime*freeroamStats.speed; 
			}
			Invoke("changeRandomDirection", Random.value*(freeroamStats.runRandomMaxTime-freeroamStats.runRandomMinTime) + freeroamStats.runRandomMinTime);
		}
	}


	public void changeRandomRunAwayDirection()
	{
		if(movementType == MovementType.Walking)
		{
			Vector2 circlePos = Random.insideUnitCircle;
			// Steps runRandomRadius directly away from the target plus the same radius in a random
			// horizontal direction: for example radius 5 gives a point between 0 and 10 units from
			// the NPC.
			goToPosition = myTransform.position + (myTransform.position - target.position).normalized*runningStats.runRandomRadius
				+ new Vector3(circlePos.x,0f, circlePos.y).normalized*runningStats.runRandomRadius;
		}
		else if(movementType == MovementType.Flying)
		{
			Vector3 spherePos = Random.insideUnitSphere;
			goToPosition = myTransform.position + (myTransform.position - target.position).normalized*runningStats.runRandomRadius + spherePos*runningStats.runRandomRadius; 
		}
		// Reschedules itself in every movement type until a CancelInvoke clears it.
		Invoke("changeRandomRunAwayDirection", Random.value*(runningStats.runRandomMaxTime-runningStats.runRandomMinTime) + runningStats.runRandomMinTime);
	}

	void OnCollisionEnter( Collision col )
	{
		// Contact with the target counts as a catch; catchTarget ignores it outside Chase.
		if( col.transform == target )
		{
			catchTarget();
		}
	}

	/// <summary>
	/// Turns gradually unless isImmediate, and does nothing without a target.
	/// </summary>
	private void faceTarget(bool isImmediate)
	{
		if(target == null)
		{
			return;
		}

		Vector3 tmpDir = target.position - myTransform.position;
		if(movementType == MovementType.Walking)
		{
			tmpDir.y = 0; // to prevent the ghost to face up and lose its position motor
		}
		if(!isImmediate)
		{
			tmpDir = Vector3.Slerp(myTransform.forward, tmpDir, Time.deltaTime * turnSpeed);
		}
		myTransform.forward = tmpDir;
	}

	private void tryToUnstuck()
	{ // to prevent npcs from being trapped forever
		Vector2 randomPos = Random.insideUnitCircle;
		Vector3 newDir = (myTransform.position-goToPosition).normalized + new Vector3(randomPos.x, 0, randomPos.y).normalized*500;
		isUnstucking = true;
		timeRaycastsUnlock = Time.time + timeForUnstuck;
	}

	private void endUnstucking()
	{
		timeRaycastsUnlock = -1;
		isUnstucking = false;
	}

	/// <summary>
	/// Removes the NPC from the controller on its parent, resets death and weapon, then returns the
	/// object to the pool or destroys it.
	/// </summary>
	public void destroyAndRemoveFromNPCController()
	{
		Transform myParent = myTransform.parent;
		if(myParent)
		{
			NPCController npcController = myParent.GetComponent<NPCController>();
			if(npcController)
			{
				npcController.removeNPC(this);
			}
		}

		if(deathAnimatior!=null)
		{
			deathAnimatior.reset();
		}

		if(combatAI != null)
		{
			combatAI.unspawnWeapon();
		}
		if(thisSpawnObject != null)
		{
			MyFastSpawn.Instance.UnspawnObject(thisSpawnObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void startDeathProcess()
	{
		// Runs only when a death component exists and is enabled.
		if(deathAnimatior && deathAnimatior.enabled)
		{
			deathAnimatior.animateDeath();
		}
	}

	/// <summary>
	/// The alert is saved even while the target is visible, but the alert reaction runs only when
	/// it is not.
	/// </summary>
	public void heardSound(Vector3 soundOrigin, bool withLocation)
	{
		if(state == AiState.Dead)
		{
			return;
		}
		bool wasAlert = targetDetection.targetAlert;
		bool wasAlertWithPosition = targetDetection.isAlertWithPosition;
		targetDetection.saveAlert(soundOrigin, withLocation);

		if(targetDetection.targetVisible)
		{
			return;
		}

		// Reacts to a first alert or to an upgrade to a located alert: for example an unlocated
		// sound followed by a located one fires twice, while repeated unlocated sounds fire once.
		if(!wasAlert || (!wasAlertWithPosition && targetDetection.isAlertWithPosition)) // new target detected or targetalert understood (pos) ex. talking
		{
			targetAlert();
		}
	}

	public void setMaterial(Material mat)
	{
		if(_renderer!=null)
		{
			_renderer.material = mat;
		}
	}

	public Rigidbody MyRigidbody
	{
		get
		{
			return myRigidbody;
		}
	}

	public Transform MyTransform
	{
		get
		{
			return myTransform;
		}
	}

	public VisibilityPoints TargetVisibility
	{
		get
		{
			return targetVisibility;
		}
		set
		{
			targetVisibility = value;
		}
	}

	public NPCCombatAI CombatAI
	{
		get
		{
			return combatAI;
		}
		set {
			combatAI = value;
		}
	}


	private void OnSpawn()
	{
		// Clears the detection flags so a reused NPC starts unaware of the target.
		resetStats();
		StaticHelpers.Log(gameObject.name + " just got spawned!");
	}

	private void OnUnspawn()
	{
		StaticHelpers.Log(gameObject.name + " just got unspawned!");
		// The next spawn reads its defaults from speed and turnSpeed, which the last state changed.
		speed = defaultSpeed;
		turnSpeed = defaultTurnSpeed;
		if(deathAnimatior != null)
		{
			deathAnimatior.reset();
		}

		// refreshDataAfterSpawn registers the NPC again on reuse.
		NPCController.Instance.removeNPC(this);
	}

	private void OnDestroy()
	{
		if(thisSpawnObject != null)
		{
			// Matches the subscription in Awake.
			thisSpawnObject.OnSpawn -= this.OnSpawn;
			thisSpawnObject.OnUnspawn -= this.OnUnspawn;
		}
	}

	/// <summary>
	/// None, the only state without a case, returns normalStats.
	/// </summary>
	public StateStatsSerializable getBaseStateStats(AiState stateToGetBase)
	{

		StateStatsSerializable currentBaseState = normalStats.getThisInstance();

		switch(stateToGetBase)
		{
			
			
		case AiState.Normal:
			currentBaseState = normalStats.getThisInstance();
			break;
		case AiState.Idle:
			currentBaseState = idleStats.getThisInstance();
			break;
		case AiState.FreeRoam:
			currentBaseState = freeroamStats.getThisInstance();
			break;
		case AiState.Chase:
			currentBaseState = chasingStats.getThisInstance();
			break;
		case AiState.Tween:
			currentBaseState = tweenStats.getThisInstance();
			break;
		case AiState.Attack:
			currentBaseState = attackStats.getThisInstance();
			break;
		case AiState.Follow:
			currentBaseState = followStats.getThisInstance();
			break;
		case AiState.Run:
			currentBaseState = runningStats.getThisInstance();
			break;
		case AiState.RandomRun:
			currentBaseState = randomrunStats.getThisInstance();
			break;
		case AiState.Dead:
			currentBaseState = deadStats.getThisInstance();
			break;
		case AiState.Strafing:
			currentBaseState = strafeStats.getThisInstance();
			break;
		}

		return currentBaseState;
	}

	public void overrideStateData(NPCStateOverrideData newData)
	{
		// Shared fields such as speed are copied from state stats only by correctBaseStateParams,
		// so a change to the current state's stats shows there after its next changeState.
		getBaseStateStats(newData.state).replaceWithNewData(newData.newStateStatsSerializable, 
		                                                     newData.replaceAnimations, 
		                                                     newData.replaceAudio, 
		                                                     newData.replaceCombat, 
		                                                     newData.replaceDetection, 
		                                                     newData.replaceSpeeds, 
		                                                     newData.replaceOther);
	}

	public void resetStats()
	{
		if(combatAI != null)
		{
			combatAI.resetStats();
		}

		// Clears every detection flag; the next changeState picks its visibility check interval
		// from them.
		targetDetection.isAlertWithPosition = false;
		targetDetection.targetAlert = false;
		targetDetection.targetFound = false;
		targetDetection.targetVisible = false;
	}

	/// <summary>
	/// Set for NPCs spawned from a point of their own; die notifies it when the collider is
	/// disabled.
	/// </summary>
	public NPCSpawnPoint SpawnPointToReactivateUponDeath
	{
		set
		{
			spawnPointToReactivateUponDeath = value;
		}
		get
		{
			return spawnPointToReactivateUponDeath;
		}
	}
}
