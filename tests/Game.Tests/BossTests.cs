/*
 * Plays the last level against its boss as simulated time advances: the boss stays in its silo
 * until the player comes near, the intro camera and HUD switch over, then damage, shield and death
 * run their course to a saved completion.
 */
using UnityEngine;
using Xunit;

// J18: the boss of the last level.
public class BossTests : World {
	[Fact]
	public void TheBossWaitsInItsSiloItsIntroPlaysItsLifeComesFromTheBackendItsShieldComesUpAndItsDeathCompletesTheGame() {
		// Set before the level loads, because the boss's maxLife of 100 is asserted to come from
		// this value.
		ChickenLifeSetter.ChickenLife = 100;
		PlayLevel(3);
		RealTime();
		GameObject player = GameObject.Find("Player");
		player.GetComponent<PlayerCombatStats>().maxLife = player.GetComponent<PlayerCombatStats>().currentLife = 100000;
		NPCCombatStats boss = Find<NPCCombatStats>("Boss");
		Assert.Equal(100, boss.maxLife);
		Vector3 inSilo = boss.transform.position;
		Engine.Run(3f);
		Assert.Equal(inSilo, boss.transform.position);

		player.transform.position = new Vector3(0f, 1f, -3f);
		Engine.Run(1.5f);
		Assert.True(Find<Silo>("BossSilo").IsOpen);
		Assert.Equal(GameObject.Find("BossIntroCamera").transform, TimeEffectsController.Instance.camera.transform.parent);
		Assert.False(Scenes.Shown(Find<Transform>("ShootButton")));
		Assert.True(Scenes.Shown(Find<Transform>("BossLifeBar")));
		Engine.Run(5f);
		Assert.True(Scenes.Shown(Find<Transform>("ShootButton")));
		Assert.True(Find<TowerController>("BossGun").shootingParameters.attackUnarmedTarget);
		Assert.Equal(NPC_AI.AiState.Chase, boss.GetComponent<NPC_AI>().state);

		// 30 of 100 life leaves 70, so the bar reads 0.7.
		boss.receiveDamage(30, null);
		Assert.Equal(0.7f, Find<UIProgressBar>("BossLifeBar").value, 3);
		Engine.Run(1.5f);
		Assert.True(boss.GetComponent<ShieldController>().IsActive);
		Assert.True(GameObject.Find("BossLifeBarShield") != null);

		// The remaining 70 takes life from 70 to 0, so the boss dies at once.
		boss.receiveDamage(70, null);
		Assert.Equal(NPC_AI.AiState.Dead, boss.GetComponent<NPC_AI>().state);
		Engine.Run(6f);
		Assert.True(Scenes.Shown(Find<Transform>("LastLevelFinishedPopup")));
		Assert.True(PrefsKeys.getLevelKeyBool(new LevelParams(PrefsKeys.LevelType.FirstChapter, 3), PrefsKeys.LevelKey.Completed, false));
	}
}
