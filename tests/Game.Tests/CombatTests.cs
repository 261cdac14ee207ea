/*
 * Checks how an enemy bullet's damage is split between the player's shield and life. Player loads
 * level 1 and sets the stats, and Shoot fires a bullet at the player and runs half a second so it
 * lands before the asserts.
 */
using UnityEngine;
using Xunit;

// J14's damage rule, through an enemy's bullet as a level fires it.
public class CombatTests : World {
	PlayerCombatStats Player(int life, int shield, bool lifeAfterShield) {
		PlayLevel(1);
		RealTime();
		PlayerCombatStats stats = Find<PlayerCombatStats>("Player");
		stats.maxLife = stats.currentLife = life;
		stats.maxShield = stats.currentShield = shield;
		stats.removeLifeAfterShieldDefault = lifeAfterShield;
		return stats;
	}

	static void Shoot(int damage) {
		GameObject bullet = new GameObject("Bullet");
		bullet.transform.position = GameObject.Find("Player").transform.position + Vector3.back * 5f;
		// From 5 units behind at speed 50, the bullet covers the gap in a tenth of a second.
		bullet.AddComponent<BulletBase>().fire(Vector3.forward, 50f, new BulletStats { damage = damage }, null, true);
		Engine.Run(0.5f);
	}

	[Fact]
	public void EnemyBulletsTakeTheShieldFirstThenLife() {
		PlayerCombatStats stats = Player(100, 30, true);
		Shoot(20);
		Assert.Equal(10, stats.currentShield);
		Assert.Equal(100, stats.currentLife);
		// 25 against a shield of 10 empties it, and the leftover 15 comes off life: 100 - 15 = 85.
		Shoot(25);
		Assert.Equal(0, stats.currentShield);
		Assert.Equal(85, stats.currentLife);
		Shoot(25);
		Assert.Equal(60, stats.currentLife);
	}

	[Fact]
	public void ALeftoverSparesLifeWhenTheShieldAloneIsToTakeIt() {
		PlayerCombatStats stats = Player(100, 10, false);
		// With the flag off, the 15 left after the 10-point shield is dropped and life stays at
		// 100.
		Shoot(25);
		Assert.Equal(0, stats.currentShield);
		Assert.Equal(100, stats.currentLife);
	}
}
