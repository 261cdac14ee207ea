using UnityEngine;

/// <summary>
/// The only owner of Time.timeScale in a level. Time runs at the level's start; while adjustTime is on it
/// follows the player's movement between minTimeScale and 1; cinematics slow it; pause stops it. The fixed
/// step is scaled with time so physics keep their real rate.
/// </summary>
public class TimeController : MonoBehaviour {
	private static TimeController instance;

	public static TimeController Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType<TimeController>();
			}
			return instance;
		}
	}

	public bool adjustTime = true;
	public float minTimeScale = 0.1f;
	/// <summary>
	/// The squared speed at which time runs at 1.
	/// </summary>
	public float fullSpeedSqrMagnitude = 25f;
	public float normalFixedDeltaTime = 0.02f;

	private float runningScale = 1f;
	private bool paused = false;
	private bool cinematic = false;

	void Awake() {
		instance = this;
		apply();
	}

	/// <summary>
	/// The scale time runs at while not paused; never 0.
	/// </summary>
	public float currentTimeScale {
		get { return runningScale; }
	}

	public void SetPaused(bool pause) {
		paused = pause;
		apply();
	}

	public void cinematicMode(float timeScale) {
		cinematic = true;
		runningScale = Mathf.Max(timeScale, 0.01f);
		apply();
	}

	public void gameMode() {
		cinematic = false;
		runningScale = 1f;
		apply();
	}

	public void changeTimeScaleFromMovement(float desiredVelocitySqrMagnitude) {
		if(!adjustTime || cinematic) {
			return;
		}
		runningScale = Mathf.Lerp(minTimeScale, 1f, desiredVelocitySqrMagnitude / fullSpeedSqrMagnitude);
		apply();
	}

	private void apply() {
		Time.timeScale = paused ? 0f : runningScale;
		Time.fixedDeltaTime = normalFixedDeltaTime * runningScale;
	}
}
