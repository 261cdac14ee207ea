/*
 * Runs three camera cinematics through one shared instance: player death, last enemy death and the
 * boss chicken intro. Each entry point reparents the game camera to an animation object, then a
 * coroutine timed on Time.realtimeSinceStartup waits, so time scale changes do not stretch it. The
 * death paths end with gameFailed or gameWon on the GameflowController passed in, and two flags
 * let whichever death comes first block the other. The boss intro itself restores the camera, HUD,
 * time mode and player physics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CinematicContrroller : MonoBehaviour
{
	/// <summary>
	/// Durations are real seconds, since every loop compares against realtimeSinceStartup; the time
	/// scales are passed to TimeController.cinematicMode.
	/// </summary>
	private const float MOVE_TO_ENEMY_HEAD_ANIMATION_TIME = 2;
	private const float LOOK_AT_ENEMY_HEAD_ANIMATION_TIME = 3;
	private const float TIME_SCALE_DURING_ANIMATION = 0.01f;
	private const float TIME_SCALE_DURING_LOOK_AT_ANIMATION = 0.1f;
	private const float TIME_SCALE_DURING_LOOK_AT_BOSS_ANIMATION = 1;
	private const float DISTANCE_FROM_ENEMY_HEAD = 1.0f;
	
	public UnityEngine.Animation playerDeathAnimation;
	public UnityEngine.Animation bossChickenAnimation;
	
	private Transform _cameraParentTransform;
	
	private Transform _transform;
	
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one Instance returns.
	/// </summary>
	private static CinematicContrroller instance;
	
	private float currentTimeScale;
	private GameflowController gameFlowController;
	
	/// <summary>
	/// Neither flag is cleared in this class, so once one death cinematic starts, the other entry
	/// point returns at once.
	/// </summary>
	private bool playerKilled;
	private bool lastEnemyKilled;
	
	void Awake()
	{
		instance = this;
		_transform = GetComponent<Transform>();
	}
	
	public void playPlayerDeathAnimation(GameflowController gc)
	{
		if(lastEnemyKilled)
			return;
		
		_cameraParentTransform = playerDeathAnimation.GetComponent<Transform>();
		playerKilled = true;
		
		PlayerWeapon weapon = LevelProgressController.Instance.gameFlowController.moveController.wpnController.inventory.currentWeapon;
		if(weapon != null)
		{
			weapon.throwAwayEmptyWeapon();
		}
		
		GuiController.Instance.hideHUD();
		TimeController.Instance.cinematicMode(1);
		
		// Assigning transform.parent keeps the camera's world pose, so the pose read next is the
		// pre-cinematic one; the camera is zeroed onto its new parent and this object takes over
		// that pose.
		TimeEffectsController.Instance.camera.transform.parent = _cameraParentTransform;
		Vector3 startPoint = TimeEffectsController.Instance.camera.transform.position;
		Quaternion startRotation = TimeEffectsController.Instance.camera.transform.rotation;
		TimeEffectsController.Instance.camera.transform.localPosition = Vector3.zero;
		TimeEffectsController.Instance.camera.transform.localRotation = Quaternion.identity;
		
		_transform.position = startPoint;
		_transform.rotation = startRotation;
			
		playerDeathAnimation.Play("PlayerDeath");
		StartCoroutine("finishPlayerDeathAnimation", gc);
	}
	
	IEnumerator finishPlayerDeathAnimation(GameflowController gc)
	{
		float startTime = Time.realtimeSinceStartup;
		// Both the wait and gameFailed run on real time, so the whole clip length is waited out
		// whatever the time scale.
		float playerDeathAnimationTime = playerDeathAnimation["PlayerDeath"].length;
		
		while(Time.realtimeSinceStartup < startTime + playerDeathAnimationTime)
		{
			yield return null;
		}
		
		gc.gameFailed();
	}
	
	public void playEnemyDeathAnimation(Transform enemyHeadPoint, GameflowController gc)
	{
		if(playerKilled)
			return;
		
		_cameraParentTransform = playerDeathAnimation.GetComponent<Transform>();
		lastEnemyKilled = true;
		
		gameFlowController = gc;
		
		GuiController.Instance.hideHUD();
		
		
		// A kill by a non-hand bullet flies the camera toward the enemy's head; a hand kill, or no
		// recorded bullet, only waits before the win.
		if(LevelProgressController.Instance.LastKillBullet != null && !LevelProgressController.Instance.LastKillBullet.isHandBullet)
		{
			TimeEffectsController.Instance.camera.transform.parent = _cameraParentTransform;
			Vector3 startPoint = TimeEffectsController.Instance.camera.transform.position;
			Quaternion startRotation = TimeEffectsController.Instance.camera.transform.rotation;
			TimeEffectsController.Instance.camera.transform.localPosition = Vector3.zero;
			TimeEffectsController.Instance.camera.transform.localRotation = Quaternion.identity;
			
			_transform.position = startPoint;
			_transform.rotation = Quaternion.LookRotation(enemyHeadPoint.position - _transform.position);
			StartCoroutine("moveCameraToHeadPosition", enemyHeadPoint);
		}
		else
		{
			StartCoroutine("showEnemyDeathAnimation");
		}
	}
	
	IEnumerator moveCameraToHeadPosition(Transform enemyHeadPoint)
	{
		float startTime = Time.realtimeSinceStartup;
		
		Vector3 startPoint = _transform.position;
		
		// The point is one unit from the head, on the line back to the start; with the start at
		// (0,0,5) and the head at the origin it is (0,0,1).
		Vector3 endPoint = DISTANCE_FROM_ENEMY_HEAD * (startPoint - enemyHeadPoint.position).normalized + enemyHeadPoint.position;
		
		// The world is slowed to 0.01 while the camera moves on real time, so the scene nearly
		// freezes during the 2 s flight.
		currentTimeScale = TIME_SCALE_DURING_ANIMATION;
		TimeController.Instance.cinematicMode(currentTimeScale);
		
		//move to new position
		while(Time.realtimeSinceStartup < startTime + MOVE_TO_ENEMY_HEAD_ANIMATION_TIME)
		{
			_transform.position = Vector3.Lerp(startPoint, endPoint, (Time.realtimeSinceStartup - startTime) / MOVE_TO_ENEMY_HEAD_ANIMATION_TIME);
			yield return new WaitForFixedUpdate();
		}
		_transform.position = endPoint;
		
		startTime = Time.realtimeSinceStartup;
		
		currentTimeScale = TIME_SCALE_DURING_LOOK_AT_ANIMATION;
		TimeController.Instance.cinematicMode(currentTimeScale);
		
		//look at
		while(Time.realtimeSinceStartup < startTime + LOOK_AT_ENEMY_HEAD_ANIMATION_TIME)
		{
			_transform.rotation = Quaternion.LookRotation(enemyHeadPoint.position - endPoint);
			
			// The scale ramps linearly from 0.1 to 1 over the 3 s look, so 1.5 s in it is 0.1 +
			// 0.9 * 0.5 = 0.55; the clamp caps it at 1.
			currentTimeScale = TIME_SCALE_DURING_LOOK_AT_ANIMATION + 0.9f * (Time.realtimeSinceStartup - startTime) / LOOK_AT_ENEMY_HEAD_ANIMATION_TIME;
			if(currentTimeScale > 1) currentTimeScale = 1;
			TimeController.Instance.cinematicMode(currentTimeScale);
			
			yield return new WaitForFixedUpdate();
		}
		
		//win
		gameFlowController.gameWon();
	}
	
	/// <summary>
	/// This is the path with no camera flight: it waits 3 real seconds without touching the time
	/// scale, then reports the win.
	/// </summary>
	IEnumerator showEnemyDeathAnimation()
	{
		float startTime = Time.realtimeSinceStartup;
		
		while(Time.realtimeSinceStartup < startTime + LOOK_AT_ENEMY_HEAD_ANIMATION_TIME)
		{
			yield return null;
		}
		
		gameFlowController.gameWon();
		
	}
	
	
	/// <summary>
	/// Locks the player in place by disabling its collider and freezing its rigidbody, hides the
	/// HUD after saving its state, and remembers the camera's current parent so bossChickenIntro
	/// can put the camera back.
	/// </summary>
	public void showBossChickenIntro()
	{
		GameObject player = LevelProgressController.Instance.gameFlowController.playerObject;
		player.collider.enabled = false;
		player.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		
		_cameraParentTransform = bossChickenAnimation.GetComponent<Transform>();
		
		GuiController.Instance.saveCurrentHUDStateAndHide();
		
		Transform cameraParent = TimeEffectsController.Instance.camera.transform.parent;
		
		TimeEffectsController.Instance.camera.transform.parent = _cameraParentTransform;
		Vector3 startPoint = TimeEffectsController.Instance.camera.transform.position;
		Quaternion startRotation = TimeEffectsController.Instance.camera.transform.rotation;
		TimeEffectsController.Instance.camera.transform.localPosition = Vector3.zero;
		TimeEffectsController.Instance.camera.transform.localRotation = Quaternion.identity;
		
		_transform.position = Vector3.zero;
		_transform.rotation = Quaternion.identity;
			
		// By the constructor's parameter order, the boss animation object's pose becomes
		// CameraStart, the camera's pre-cinematic world pose becomes CameraEnd, and its old parent
		// becomes PlayerTransform.
		StartCoroutine("bossChickenIntro", new ChickenBossIntroValues(bossChickenAnimation.GetClip("BossChickenIntro").length,
																		bossChickenAnimation.transform.position,
																		bossChickenAnimation.transform.rotation,
																		startPoint, startRotation, cameraParent)
		);
	}
	
	IEnumerator bossChickenIntro(ChickenBossIntroValues values)
	{
		float startTime = Time.realtimeSinceStartup;
		
		Transform _camera = TimeEffectsController.Instance.camera.transform;
		
		currentTimeScale = 1.0f;
		TimeController.Instance.cinematicMode(currentTimeScale);
		
		_camera.position = values.CameraStartPosition;
		_camera.rotation = values.CameraStartRotation;
		
		bossChickenAnimation.Play("BossChickenIntro");
		
		startTime = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup < startTime + values.Time)
		{
			yield return null;
		}
		
		startTime = Time.realtimeSinceStartup;
		Vector3 currentCameraPosition = _camera.position;
		Quaternion currentCameraRotation = _camera.rotation;
		// The glide back takes half the clip length, so a 4 s clip gives a 2 s return to the saved
		// pose.
		float timeToGoBack = values.Time / 2f;
		while(Time.realtimeSinceStartup < startTime + timeToGoBack)
		{
			_camera.position = Vector3.Lerp(currentCameraPosition, values.CameraEndPosition, (Time.realtimeSinceStartup - startTime) / timeToGoBack);
			_camera.rotation = Quaternion.Lerp(currentCameraRotation, values.CameraEndRotation, (Time.realtimeSinceStartup - startTime) / timeToGoBack);
			
			yield return null;
		}
		
		// Restores the saved parent, then zeroes the local pose, which leaves the camera at that
		// parent's origin.
		_camera.parent = values.PlayerTransform;
		_camera.position = values.CameraEndPosition;
		_camera.rotation = values.CameraEndRotation;
		TimeEffectsController.Instance.camera.transform.localPosition = Vector3.zero;
		TimeEffectsController.Instance.camera.transform.localRotation = Quaternion.identity;
		
		GuiController.Instance.loadCurrentHUDStateAndshow();
		GuiController.Instance.hideTimerButton();
		
		// Returns to normal time mode, then gives the player its collider and movement back,
		// keeping only rotation frozen.
		TimeController.Instance.gameMode();
		
		GameObject player = LevelProgressController.Instance.gameFlowController.playerObject;
		player.collider.enabled = true;
		player.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;

	}
	
	public void showGrayScaleEffect()
	{
		TimeEffectsController.Instance.SwitchGrey(true);
	}
	
	public void showFadeIn()
	{
		GuiController.Instance.showFadeIn();
	}
	
	public void showLevelFailedPopup()
	{
		LevelProgressController.Instance.levelFailed();
	}
	
	public static CinematicContrroller Instance {
		get {
			return instance;
		}
	}
	
	/// <summary>
	/// Bundles the intro's arguments into one object because StartCoroutine with a method name
	/// accepts a single parameter; the values are read-only after construction.
	/// </summary>
	public class ChickenBossIntroValues
	{
		private float time;
		private Vector3 cameraEndPosition;
		private Quaternion cameraEndRotation;
		private Vector3 cameraStartPosition;
		private Quaternion cameraStartRotation;
		private Transform playerTransform;
		
		
		public ChickenBossIntroValues(float time, Vector3 startPosition, Quaternion startRotation, Vector3 endPosition, Quaternion endRotation, Transform playerTransform)
		{
			this.time = time;
			this.cameraStartPosition = startPosition;
			this.cameraStartRotation = startRotation;
			this.cameraEndPosition = endPosition;
			this.cameraEndRotation = endRotation;
			this.playerTransform = playerTransform;
		}
		
		public float Time{
			get{
				return time;
			}
		}
		
		public Vector3 CameraStartPosition{
			get{
				return cameraStartPosition;
			}
		}
		
		public Quaternion CameraStartRotation{
			get{
				return cameraStartRotation;
			}
		}
		
		public Vector3 CameraEndPosition{
			get{
				return cameraEndPosition;
			}
		}
		
		public Quaternion CameraEndRotation{
			get{
				return cameraEndRotation;
			}
		}
		
		public Transform PlayerTransform{
			get{
				return playerTransform;
			}
		}
	}
	
}
