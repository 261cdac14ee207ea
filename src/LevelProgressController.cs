using UnityEngine;

/// <summary>
/// Counts kills against the active level's objective and shows them in the pause popup ("k/N"). The
/// winning kill (or the boss's death) plays the last enemy's death; the player's death plays the failure.
/// Only the first of these counts.
/// </summary>
public class LevelProgressController : MonoBehaviour {
	private static LevelProgressController instance;

	public static LevelProgressController Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType<LevelProgressController>();
			}
			return instance;
		}
	}

	public GameflowController gameFlowController;

	private int enemiesKilled = 0;
	private bool levelFinished = false;
	private Transform lastKillHead;
	private BulletBase lastKillBullet;

	void Awake() {
		instance = this;
		if(gameFlowController == null) {
			gameFlowController = FindObjectOfType<GameflowController>();
		}
	}

	public BulletBase LastKillBullet {
		get { return lastKillBullet; }
	}

	public void addEnemiesKilled(Transform headTransform, BulletBase bulletThatKilled) {
		if(levelFinished) {
			return;
		}
		enemiesKilled++;
		lastKillHead = headTransform;
		lastKillBullet = bulletThatKilled;
		LevelRequirements req = Levels.Instance.getActiveLevelRequirements();
		if(req.type != LevelRequirements.Objective.Kill) {
			return;
		}
		GuiController.Instance.updatePausePopupObjectives(Mathf.Min(enemiesKilled, req.value) + "/" + req.value);
		if(enemiesKilled >= req.value) {
			levelCompleted();
		}
	}

	public void addEnemiesKilled() {
		addEnemiesKilled(null, null);
	}

	public void levelCompleted() {
		if(levelFinished) {
			return;
		}
		levelFinished = true;
		gameFlowController.playLastEnemyDeathAnimation(lastKillHead);
	}

	public void levelFailed() {
		if(levelFinished) {
			return;
		}
		levelFinished = true;
		gameFlowController.playPlayerDeathAnimation();
	}
}
