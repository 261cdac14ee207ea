/*
 * Plays level 2 at the real rate with a player given 100000 life. The tests move the player, aim,
 * shoot and run the engine, then check enemies, spawners, the turret, doors and triggers through
 * object names and states. Helpers count active objects by name across all engine objects, follow
 * enemy bullets frame by frame to measure how far ahead they aim, and capture the log so sounds
 * can be checked as lines that begin with [Sound].
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using pmjo.FastSpawn;
using Xunit;

// Level 2's world: J9 enemies, J10 spawning, J11 turrets, J12 doors and scripted triggers, J22 sounds.
public class WorldTests : World {
	/// <summary>
	/// The player is looked up on each use, so the object is found again after a scene loads.
	/// </summary>
	GameObject Player { get { return GameObject.Find("Player"); } }

	/// <summary>Level 2 at the real rate, with a player that the enemies' shots do not kill.</summary>
	void PlayLevelTwo() {
		PlayLevel(2);
		RealTime();
		PlayerCombatStats player = Player.GetComponent<PlayerCombatStats>();
		// Both life values are raised so enemy hits cannot kill the player during the checks.
		player.maxLife = player.currentLife = 100000;
		// One second lets the enemies notice the player before their states are read.
		Engine.Run(1f);
	}

	static int Count(string name) {
		int n = 0;
		// Only active objects are counted, so disabled objects with the same name are left out.
		foreach (GameObject go in Engine.AllObjects()) if (go.name == name && go.activeInHierarchy) n++;
		return n;
	}

	static NPC_AI Ai(string name) { return GameObject.Find(name).GetComponent<NPC_AI>(); }

	/// <summary>The player runs sideways; how far ahead of the player along its run the shots the enemies fire at it
	/// meanwhile aim, on average.</summary>
	float LeadOfShotsAtARunningPlayer() {
		// Leads are measured against the player's target point.
		Transform target = Player.GetComponent<VisibilityPoints>().targetPoint;
		Player.transform.position = new Vector3(-6f, 1f, -7f);
		List<GameObject> flying = EnemyBullets();
		List<float> leads = new List<float>();
		// 60 frames of 0.2 units to the right move the player 12 units, from x -6 to x 6.
		for (int i = 0; i < 60; i++) {
			Player.transform.position += Vector3.right * 0.2f;
			Engine.Frame();
			List<GameObject> now = EnemyBullets();
			foreach (GameObject go in now) {
				// A bullet already seen in the previous frame is skipped, so each shot is measured
				// once, in its first frame.
				if (flying.Contains(go)) continue;
				// The aim point is where the bullet's forward line reaches the target's distance.
				// Its x offset from the target is the lead, positive when the shot is ahead of the
				// player running right: a bullet 10 units away aiming at x 2 while the target is
				// at x 1 gives a lead of 1.
				Vector3 aim = go.transform.position + go.transform.forward * (target.position - go.transform.position).magnitude;
				leads.Add(aim.x - target.position.x);
			}
			flying = now;
		}
		// Average throws if no new bullet appeared in the 60 frames, which fails the test.
		return leads.Average();
	}

	static List<GameObject> EnemyBullets() {
		return new List<GameObject>(System.Array.FindAll(Engine.AllObjects(), go => go.name == "EnemyGunBullet(Clone)" && go.activeInHierarchy));
	}

	[Fact]
	public void EnemiesNoticeByNoiseAndSightChaseStrafeFleeOrAttackShootWithLeadDieDropWeaponsBreakApartAndShowOnTheRadar() {
		PlayLevelTwo();
		NPC_AI seer = Ai("Enemy1");
		Assert.True(seer.targetDetection.targetFound);
		Assert.Equal(NPC_AI.AiState.Chase, seer.state);
		Assert.Equal(NPC_AI.AiState.Strafing, Ai("Enemy2").state);
		NPC_AI runner = Ai("Runner"), attacker = Ai("Attacker");
		Assert.Equal(NPC_AI.AiState.Run, runner.state);
		Assert.Equal(NPC_AI.AiState.Attack, attacker.state);
		// The runner's distance must grow by more than 1 in one second, which shows it is fleeing.
		float away = (runner.transform.position - Player.transform.position).magnitude;
		Engine.Run(1f);
		Assert.True((runner.transform.position - Player.transform.position).magnitude > away + 1f);
		Assert.True(Find<Animation>("Attacker").IsPlaying("attack"));
		Vector3 toPlayer = Player.transform.position - attacker.transform.position;
		toPlayer.y = 0f;
		Assert.True(Vector3.Dot(attacker.transform.forward, toPlayer.normalized) > 0.95f);
		Vector3 seen = Player.GetComponent<VisibilityPoints>().targetPoint.position;
		Assert.True((seer.targetDetection.lastVisibleTargetPosition - seen).magnitude < 1f);
		// Turned to face back, the player must see at least one enemy sprite on the radar with
		// alpha above 0.
		Player.transform.rotation = Quaternion.LookRotation(Vector3.back);
		Engine.Run(1f);
		Assert.True(System.Array.Exists(Find<EnemyRadar>("EnemyRadar").enemies, sprite => sprite.alpha > 0f));

		NPC_AI walker = Ai("Walker");
		Assert.Equal(NPC_AI.AiState.Tween, walker.state);
		Vector3 start = walker.transform.position;
		Engine.Run(1f);
		Assert.NotEqual(start, walker.transform.position);
		// From this spot, facing left, the shot is noise that must alert the walker or let it find
		// the player, and put it into combat mode.
		Player.transform.position = new Vector3(-12f, 1f, 8f);
		Player.transform.rotation = Quaternion.LookRotation(Vector3.left);
		Send("LevelGUIController", "shootPressed");
		Send("LevelGUIController", "shootReleased");
		Engine.Run(0.5f);
		Assert.True(walker.targetDetection.targetAlert || walker.targetDetection.targetFound);
		Assert.True(walker.isCombatModeOn);
		// The 0.2 to 5 range expects shots aimed ahead of the running player, not at or behind it.
		Assert.InRange(LeadOfShotsAtARunningPlayer(), 0.2f, 5f);

		NPCCombatStats stats = seer.GetComponent<NPCCombatStats>();
		// Damage equal to the current life kills the enemy.
		stats.receiveDamage(stats.currentLife, null);
		Assert.Equal(NPC_AI.AiState.Dead, seer.state);
		PlayerWeapon dropped = Find<PlayerWeapon>("DroppedLaser(Clone)");
		Assert.True(dropped.readyToPickUp);
		Assert.Equal(2, dropped.currentAmmo);
		int alive = NPCController.Instance.npcCount;
		// After four seconds the body is gone, while the NPC count stays as it was right after the
		// death.
		Engine.Run(4f);
		Assert.False(GameObject.Find("Enemy1") != null);
		Assert.Equal(alive, NPCController.Instance.npcCount);

		NPCCombatStats robot = Find<NPCCombatStats>("Enemy2");
		// Killing the robot logs its break sound, hides its renderer and detaches its arm as a
		// non-kinematic rigidbody.
		Assert.Contains("[Sound] robotBreak ", Logged(() => robot.receiveDamage(robot.currentLife, null)));
		Assert.False(robot.GetComponent<Renderer>().enabled);
		Rigidbody arm = Find<Rigidbody>("RobotArmLeft");
		Assert.Null(arm.transform.parent);
		Assert.False(arm.isKinematic);
	}

	[Fact]
	public void TheActivatorTriggerStartsTheSpawnerWhichSpawnsPooledEnemiesWithinItsCaps() {
		PlayLevelTwo();
		// Two more seconds without moving leave the spawner idle, so no spawned enemy exists yet.
		Engine.Run(2f);
		Assert.Equal(0, Count("SpawnedEnemy(Clone)"));
		NPCSpawnPoint[] points = { Find<NPCSpawnPoint>("SpawnPoint1"), Find<NPCSpawnPoint>("SpawnPoint2") };
		foreach (NPCSpawnPoint point in points) {
			// Each point is capped at one and Awake is called again, so the cap holds before the
			// trigger starts the points.
			point.maxObjectsToSpawn = 1;
			point.Awake();
		}
		Dictionary<GameObject, Vector3> spawnedAt = new Dictionary<GameObject, Vector3>();
		// The player walks forward for 180 frames into the activator, then stands for 180 more.
		Host.Joystick(new Vector2(0f, 1f));
		string log = Logged(() => {
			for (int i = 0; i < 360; i++) {
				if (i == 180) Host.Joystick(Vector2.zero);
				Engine.Frame();
				foreach (GameObject go in Engine.AllObjects()) {
					// The first position of each new active clone is recorded, to compare with
					// where it has moved by the end.
					if (go.name == "SpawnedEnemy(Clone)" && go.activeInHierarchy && !spawnedAt.ContainsKey(go)) spawnedAt[go] = go.transform.position;
				}
			}
		});
		Assert.Contains("[Sound] spawn on ", log);
		Assert.Equal(2, Count("SpawnedEnemy(Clone)"));
		// One enemy per point, with rounded x values of -12 and 12 once sorted.
		Assert.Equal(new[] { -12f, 12f }, spawnedAt.Values.Select(p => Mathf.Round(p.x)).OrderBy(x => x));
		foreach (GameObject go in spawnedAt.Keys) {
			Assert.NotNull(go.GetComponent<FastSpawnObject>());
			Assert.Equal(NPC_AI.AiState.Chase, go.GetComponent<NPC_AI>().state);
			Assert.True(go.GetComponent<NPCCombatAI>().weapon != null);
			// Being more than 3 units from its spawn shows each enemy has chased the player.
			Assert.True((go.transform.position - spawnedAt[go]).magnitude > 3f);
		}
		// Once their caps are reached, no point stays active.
		Assert.DoesNotContain(points, point => point.isActive);
	}

	[Fact]
	public void TheTurretWakesAtAShotRisesSeesAimsWithinItsPitchLimitShootsAndBulletsBreakIt() {
		PlayLevelTwo();
		TowerController turret = Find<TowerController>("Turret");
		Assert.Equal(TowerController.State.Inactive, turret.currentState);
		PlayerCombatStats player = Player.GetComponent<PlayerCombatStats>();
		Vector3 nearby = new Vector3(-10f, 1f, -8f);
		Player.transform.position = nearby;
		Player.transform.rotation = Quaternion.LookRotation(Vector3.right);
		// The first shot, fired from nearby while facing right, is the noise that wakes the
		// turret. The second is aimed at it.
		Shoot();
		Aim("Turret");
		Send("LevelGUIController", "shootPressed");
		Send("LevelGUIController", "shootReleased");
		// 0.2 seconds after the shots the silo is still closed. About 1.5 seconds later it is open
		// and the turret is aiming.
		Engine.Run(0.2f);
		Assert.False(GameObject.Find("Silo").GetComponent<Silo>().IsOpen);
		Assert.Equal(TowerController.State.Inactive, turret.currentState);
		Engine.Run(1.5f);
		Assert.True(GameObject.Find("Silo").GetComponent<Silo>().IsOpen);
		Assert.Equal(TowerController.State.Aiming, turret.currentState);
		// Life and shield are summed, so damage taken by either one shows.
		int before = player.currentLife + player.currentShield;
		Engine.Run(3f);
		Assert.True(player.currentLife + player.currentShield < before);

		// The platform puts the player high above the turret, and the turret's pitch must still
		// stay within 15.5 degrees.
		LevelScene.Box("Platform", new Vector3(-18f, 8f, 1f), new Vector3(2f, 1f, 2f));
		Player.transform.position = new Vector3(-18f, 9.5f, 1f);
		Engine.Run(2f);
		// DeltaAngle turns a local angle between 0 and 360 into one between -180 and 180, so 350
		// reads as -10.
		float pitch = Mathf.DeltaAngle(0f, turret.verticalTransform.localEulerAngles.x);
		Assert.InRange(Mathf.Abs(pitch), 0f, 15.5f);

		Player.transform.position = nearby;
		Aim("Turret");
		// Two more shots destroy the turret, and the kill objective then reads one of two.
		Shoot();
		Shoot();
		Assert.Equal(TowerController.State.Destroyed, turret.currentState);
		Assert.Equal("1/2", Find<UILabel>("KillObjectiveLabel").text);
	}

	[Fact]
	public void DoorsOpenForThePlayerAndCloseAfterMergingAndSplittingTheirSoundAreas() {
		PlayLevelTwo();
		SoundSpreadArea side = Find<SoundSpreadArea>("SideRoomArea");
		DoorMovable door = Find<DoorMovable>("DoorWing");
		Assert.True(door.closed);
		Player.transform.position = new Vector3(15f, 1f, -20f);
		Engine.Run(0.3f);
		// A box on the enemy layer is placed by the door. Its kinematic rigidbody lets it take
		// part in trigger contacts, so with it and the player there the door opens and the side
		// room's area merges with exactly one other.
		BoxCollider visitor = LevelScene.Box("Visitor", new Vector3(16f, 1f, -20f), Vector3.one, LevelScene.EnemyLayer);
		visitor.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		Engine.Run(0.35f);
		Assert.True(door.open);
		Assert.Single(side.mergedAreas);
		// Moving both away lets the door close within 2.5 seconds and splits the areas again.
		Player.transform.position = visitor.transform.position = new Vector3(0f, 1f, -10f);
		Engine.Run(2.5f);
		Assert.True(door.closed);
		Assert.Empty(side.mergedAreas);
	}

	/// <summary>The player steps onto the spot, and half a second passes.</summary>
	void WalkTo(float x, float z) {
		Player.transform.position = new Vector3(x, 1f, z);
		Engine.Run(0.5f);
	}

	[Fact]
	public void WalkingThroughTheScriptedCornerSetsOffEachPieceOnItsObjects() {
		PlayLevelTwo();
		Assert.False(Find<NPC_AI>("Sleeper").enabled);
		Assert.False(Find<Collider>("HiddenTrigger").enabled);
		WalkTo(24f, 4f);
		Assert.True(Find<NPC_AI>("Sleeper").enabled);
		Assert.Equal(NPC_AI.AiState.Chase, Ai("Guard").state);
		Assert.True(Find<Animation>("Guard").IsPlaying("wave"));
		Assert.False(Find<Rigidbody>("Crate").isKinematic);
		Assert.True(Find<Collider>("HiddenTrigger").enabled);
		Engine.Run(1f);
		// A second later the sign's material has been switched and the guard's animation has moved
		// on from wave to chase.
		Assert.Equal("SignOn", Find<Renderer>("Sign").sharedMaterial.name);
		Assert.True(Find<Animation>("Guard").IsPlaying("chase"));

		// Each step along x 24 sets off the next piece: the ghost is removed, the plasma rises as
		// the door opens, then the coin and the drone are removed.
		WalkTo(24f, 13f);
		Assert.False(GameObject.Find("Ghost") != null);
		float plasma = GameObject.Find("Plasma").transform.position.y;
		WalkTo(24f, 18f);
		Assert.True(GameObject.Find("Plasma").transform.position.y > plasma);
		Assert.True(Find<Animation>("SimpleDoor").IsPlaying("open"));
		WalkTo(24f, 22f);
		Assert.False(GameObject.Find("Coin") != null);
		WalkTo(24f, 25f);
		Assert.False(GameObject.Find("Drone") != null);
	}

	[Fact]
	public void TheScriptedTriggerChangesItsEnemysParametersAndSwitchesItToThatState() {
		PlayLevelTwo();
		NPC_AI walker = Ai("Walker");
		Assert.Equal(NPC_AI.AiState.Tween, walker.state);
		// Two seconds at (-15, 1, -15) switch the walker to the Normal state, playing idle and
		// turned to face the player.
		Player.transform.position = new Vector3(-15f, 1f, -15f);
		Engine.Run(2f);
		Assert.Equal(NPC_AI.AiState.Normal, walker.state);
		Assert.True(Find<Animation>("Walker").IsPlaying("idle"));
		Vector3 toPlayer = Player.transform.position - walker.transform.position;
		toPlayer.y = 0f;
		Assert.True(Vector3.Dot(walker.transform.forward, toPlayer.normalized) > 0.95f);
	}

	/// <summary>The log of a click on the main menu's choose-level button, then of level 2: a walk on its grass, a
	/// jump, and the enemies that chase the player.</summary>
	string HeardInTheMenuAndLevelTwo() {
		return Logged(() => {
			// The click goes through the main menu's button, and the level is then loaded
			// directly.
			Send("ChooseLevelButton", "OnClick");
			Levels.Instance.loadLevel(new LevelParams(PrefsKeys.LevelType.FirstChapter, 2), true);
			Engine.Run(1.5f);
			RealTime();
			Host.Joystick(new Vector2(0f, 1f));
			Engine.Run(1f);
			Host.Joystick(Vector2.zero);
			// The forward walk on grass and the jump produce the step and cry sounds, and the
			// extra second gives the chasing enemies time to be heard.
			Input.Press("Jump");
			Engine.Run(1f);
		});
	}

	[Fact]
	public void WithTheSoundOnStepsTheCharacterTheEnemiesAndMenuButtonsAreHeardAndWithItOffNone() {
		string[] sounds = { "gui_click", "grassStep", "jumpCry", "growl", "clap" };
		Engine.StartScene(Scenes.First);
		Engine.Run(0.5f);
		string heard = HeardInTheMenuAndLevelTwo();
		foreach (string sound in sounds) Assert.Contains("[Sound] " + sound + " ", heard);

		Application.LoadLevel(SceneManager.mainMenu);
		Engine.Run(0.5f);
		Send("SettingsButton", "OnClick");
		// The sound toggle is switched off in settings and exit saves it, so the same run must
		// then log none of the sounds.
		Send("SoundControl", "OnClick");
		Send("SettingsController", "exit");
		heard = HeardInTheMenuAndLevelTwo();
		foreach (string sound in sounds) Assert.DoesNotContain("[Sound] " + sound + " ", heard);
	}
}
