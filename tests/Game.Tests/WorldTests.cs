using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using pmjo.FastSpawn;
using Xunit;

// Level 2's world: J9 enemies, J10 spawning, J11 turrets, J12 doors and scripted triggers, J22 sounds.
public class WorldTests : World {
	GameObject Player { get { return GameObject.Find("Player"); } }

	void PlayLevelTwo() {
		PlayLevel(2);
		TimeController.Instance.adjustTime = false;
		TimeController.Instance.gameMode();
		Engine.Run(1f);
	}

	static int Count(string name) {
		int n = 0;
		foreach (GameObject go in Engine.AllObjects()) if (go.name == name && go.activeInHierarchy) n++;
		return n;
	}

	static NPC_AI Ai(string name) { return GameObject.Find(name).GetComponent<NPC_AI>(); }

	[Fact]
	public void EnemiesNoticeByNoiseAndSightChaseShootDieDropWeaponsAndShowOnTheRadar() {
		PlayLevelTwo();
		NPC_AI seer = Ai("Enemy1");
		Assert.True(seer.targetDetection.targetFound);
		Assert.Equal(NPC_AI.AiState.Chase, seer.state);
		Vector3 seen = Player.GetComponent<VisibilityPoints>().targetPoint.position;
		Assert.True((seer.targetDetection.lastVisibleTargetPosition - seen).magnitude < 1f);
		Player.transform.rotation = Quaternion.LookRotation(Vector3.back);
		Engine.Run(1f);
		Assert.True(System.Array.Exists(Find<EnemyRadar>("EnemyRadar").enemies, sprite => sprite.alpha > 0f));

		NPC_AI walker = Ai("Walker");
		Assert.Equal(NPC_AI.AiState.Tween, walker.state);
		Vector3 start = walker.transform.position;
		Engine.Run(1f);
		Assert.NotEqual(start, walker.transform.position);
		Player.transform.position = new Vector3(-12f, 1f, 8f);
		Player.transform.rotation = Quaternion.LookRotation(Vector3.left);
		Send("LevelGUIController", "shootPressed");
		Send("LevelGUIController", "shootReleased");
		Engine.Run(0.5f);
		Assert.True(walker.targetDetection.targetAlert || walker.targetDetection.targetFound);
		Assert.True(walker.isCombatModeOn);

		NPCCombatStats stats = seer.GetComponent<NPCCombatStats>();
		stats.receiveDamage(stats.currentLife, null);
		Assert.Equal(NPC_AI.AiState.Dead, seer.state);
		PlayerWeapon dropped = Find<PlayerWeapon>("DroppedLaser(Clone)");
		Assert.True(dropped.readyToPickUp);
		Assert.Equal(2, dropped.currentAmmo);
		int alive = NPCController.Instance.npcCount;
		Engine.Run(4f);
		Assert.False(GameObject.Find("Enemy1") != null);
		Assert.True(NPCController.Instance.npcCount <= alive);
	}

	[Fact]
	public void TheActivatorTriggerStartsTheSpawnerWhichSpawnsPooledEnemiesWithinItsCaps() {
		PlayLevelTwo();
		NPCSpawner spawner = Find<NPCSpawner>("Spawner");
		spawner.maxEnemiesOnTheScene = NPCController.Instance.npcCount + 1;
		Engine.Run(2f);
		Assert.Equal(0, Count("SpawnedEnemy(Clone)"));
		Player.transform.position = new Vector3(0f, 1f, -3f);
		Assert.Contains("[Sound] spawn on ", Logged(() => Engine.Run(3f)));
		Assert.Equal(1, Count("SpawnedEnemy(Clone)"));
		Assert.Equal(spawner.maxEnemiesOnTheScene, NPCController.Instance.npcCount);
		spawner.maxEnemiesOnTheScene = 20;
		Engine.Run(3f);
		Assert.Equal(2, Count("SpawnedEnemy(Clone)"));
		foreach (GameObject go in Engine.AllObjects()) {
			if (go.name != "SpawnedEnemy(Clone)") continue;
			Assert.NotNull(go.GetComponent<FastSpawnObject>());
			Assert.Equal(NPC_AI.AiState.Chase, go.GetComponent<NPC_AI>().state);
			Assert.True(go.GetComponent<NPCCombatAI>().weapon != null);
		}
	}

	[Fact]
	public void TheTurretRisesSeesAimsWithinItsPitchLimitShootsAndBreaksWhenShot() {
		PlayLevelTwo();
		TowerController turret = Find<TowerController>("Turret");
		Assert.Equal(TowerController.State.Inactive, turret.currentState);
		PlayerCombatStats player = Player.GetComponent<PlayerCombatStats>();
		player.maxLife = player.currentLife = 100000;
		Player.transform.position = new Vector3(0f, 1f, -3f);
		Engine.Run(2f);
		Assert.True(GameObject.Find("Silo").GetComponent<Silo>().IsOpen);
		Assert.Equal(TowerController.State.Aiming, turret.currentState);
		int before = player.currentLife + player.currentShield;
		Engine.Run(3f);
		Assert.True(player.currentLife + player.currentShield < before);

		LevelScene.Box("Platform", new Vector3(-6f, 8f, 7f), new Vector3(2f, 1f, 2f));
		Player.transform.position = new Vector3(-6f, 9.5f, 7f);
		Engine.Run(2f);
		float pitch = Mathf.DeltaAngle(0f, turret.verticalTransform.localEulerAngles.x);
		Assert.InRange(Mathf.Abs(pitch), 0f, 15.5f);

		turret.receiveDamage(turret.startLife);
		Assert.Equal(TowerController.State.Destroyed, turret.currentState);
		Engine.Run(0.5f);
		Assert.Equal("1/2", Find<UILabel>("KillObjectiveLabel").text);
	}

	[Fact]
	public void DoorsOpenForThePlayerAndCloseAfterMergingAndSplittingTheirSoundAreas() {
		PlayLevelTwo();
		SoundSpreadArea side = Find<SoundSpreadArea>("SideRoomArea");
		DoorMovable door = Find<DoorMovable>("DoorWing");
		Assert.True(door.closed);
		Player.transform.position = new Vector3(15f, 1f, -20f);
		Engine.Run(1f);
		Assert.True(door.open);
		Assert.Single(side.mergedAreas);
		Player.transform.position = new Vector3(0f, 1f, -10f);
		Engine.Run(2.5f);
		Assert.True(door.closed);
		Assert.Empty(side.mergedAreas);
	}

	[Fact]
	public void TheScriptedTriggerChangesItsEnemysParametersAndSwitchesItToTheGivenState() {
		PlayLevelTwo();
		NPC_AI walker = Ai("Walker");
		Assert.Equal(NPC_AI.AiState.Tween, walker.state);
		Player.transform.position = new Vector3(-15f, 1f, -15f);
		Engine.Run(0.5f);
		Assert.Equal(NPC_AI.AiState.Chase, walker.state);
		Assert.Equal(4f, walker.normalStats.speed);
	}

	[Fact]
	public void FootstepsEnemySoundsAndTheAnnouncerReachTheSoundStandIn() {
		PlayLevelTwo();
		PrefsKeysMain.setSoundOn(true);
		string log = Logged(() => Engine.Run(1.5f));
		Assert.Contains("[Sound] clap ", log);
		Assert.DoesNotContain("[Sound] step ", log);
		Host.Joystick(new Vector2(0f, 1f));
		Assert.Contains("[Sound] step ", Logged(() => Engine.Run(1.5f)));
		Assert.Contains("[Sound] levelCompleted ", Logged(() => UnpitchedSoundPlayer.Instance.playSound(UnpitchedSoundPlayer.SoundTypes.levelCompleted, 1, 1)));
		PrefsKeysMain.setSoundOn(false);
		Assert.DoesNotContain("[Sound] levelCompleted ", Logged(() => UnpitchedSoundPlayer.Instance.playSound(UnpitchedSoundPlayer.SoundTypes.levelCompleted, 1, 1)));
	}
}
