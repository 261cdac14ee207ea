/*
 * Holds an NPC's life and shooting tuning and takes damage. Damage reduces life, clamps it to
 * 0..maxLife and reports to NPCCombatAI as die or alertHit, then updates an optional life bar. The
 * active CombatStatsSerializable starts as defaultStats, can be swapped by setStats or
 * setDefaultStats, and is read through Stats.
 */
using UnityEngine;

public class NPCCombatStats : MonoBehaviour, DamageReceiverInterface {
	public CombatStatsSerializable defaultStats;
	private CombatStatsSerializable stats;
	public int startlife;
	public int maxLife;
	public int currentLife;
	private NPCCombatAI combatAI;
	public float minShootingRange;
	private float minSqrShootingRange;
	
	public BossLifeDisplayer lifeDisplayer;
	private bool isDead;

	public float maxShootingRange = 30f;
	/// <summary>
	/// Held apart from maxShootingRange and changed only through MaxSqrShootingRange; the default
	/// is 30 squared.
	/// </summary>
	private float maxSqrShootingRange = 900f;
	public float minTimeBetweenShooting = 1f;
	public float maxTimeBetweenShooting = 1f;
	public float timeBetweenShootingTrials = 0.1f;
	
	public bool aimForHead = true;
	
	void Awake(){
		stats = defaultStats;
		// Spawn life comes from startlife, not maxLife.
		currentLife = startlife;
		combatAI = gameObject.GetComponent<NPCCombatAI>();
	}
	
	/// <summary>
	/// Positive values heal. Example: maxLife 100 and currentLife 95 with +10 give 100; -120 gives
	/// 0 and calls die. Any non-lethal change, healing included, calls alertHit.
	/// </summary>
	public int modifyLifeByValue(int value, BulletBase bulletThatHit){
		currentLife += value;
		if(currentLife > maxLife){
			currentLife = maxLife;
		} else if(currentLife < 0) {
			currentLife = 0;
		}
		if(currentLife == 0){
			if(combatAI){
				combatAI.die(bulletThatHit);
			}
			
		} else if(combatAI){
			combatAI.alertHit();
		}
		return currentLife;
	}
	
	public void receiveDamage(int dmg, BulletBase bullet){
		modifyLifeByValue(-dmg, bullet);
		if(lifeDisplayer != null){
			// Fraction of maxLife, so 25 of 100 shows 0.25.
			lifeDisplayer.updateLife((float)currentLife/maxLife);
			if(currentLife <= 0){
				lifeDisplayer.hideProgressBar();
			}
		}
	}
	
	/// <summary>
	/// Damage without a bullet only logs.
	/// </summary>
	public void receiveDamage(int dmg){
		StaticHelpers.Log("NpcCombatStats.Empty DAMAGE RECEIVER");
	}
	
	public void setDefaultStats(){
		stats = defaultStats;
	}
	
	public void setStats(CombatStatsSerializable newStats){
		stats = newStats;
	}
	
	public float MinSqrShootingRange {
		get {
			return minSqrShootingRange;
		}
		set {
			minSqrShootingRange = value;
		}
	}
	
	public float MaxSqrShootingRange {
		get {
			return maxSqrShootingRange;
		}
		set {
			maxSqrShootingRange = value;
		}
	}
	
	public CombatStatsSerializable Stats {
		get {
			return stats;
		}
		set {
			stats = value;
		}
	}
	
	public bool IsDead {
		get {
			return isDead;
		}
		set {
			isDead = value;
		}
	}
}
