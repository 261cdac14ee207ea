using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A bullet flies from where it is spawned and damages what it hits: NPCs through
/// NPCCombatStats.receiveDamage(damage, this), turrets and the player through DamageReceiverInterface.
/// An enemy's bullets hurt only the player, the player's only the others. A hand bullet does not fly: its
/// collider is switched on by the hand's animation and hits what it touches.
/// </summary>
public class BulletBase : MonoBehaviour {
	public bool isHandBullet = false;
	public bool firedByEnemy = false;
	public BulletStats stats;
	public LayerMask hitMask = -1;
	public float decalSize = 0.2f;

	private Vector3 velocity;
	private Transform shooter;
	private FastSpawnObject spawnObject;
	private List<GameObject> handHits = new List<GameObject>();

	void Awake() {
		spawnObject = GetComponent<FastSpawnObject>();
		if(isHandBullet) {
			disableCollider();
		}
	}

	/// <summary>
	/// Sends the bullet along direction at speed, ignoring the shooter's own colliders.
	/// </summary>
	public void fire(Vector3 direction, float speed, BulletStats bulletStats, Transform shooterTransform, bool fromEnemy) {
		if(bulletStats != null) {
			stats = bulletStats;
		}
		shooter = shooterTransform;
		firedByEnemy = fromEnemy;
		velocity = direction.normalized * speed;
		transform.rotation = Quaternion.LookRotation(direction);
		CancelInvoke("disappear");
		Invoke("disappear", stats.lifeTime);
	}

	void Update() {
		if(isHandBullet || velocity == Vector3.zero) {
			return;
		}
		Vector3 move = velocity * Time.deltaTime;
		Vector3 origin = transform.position;
		RaycastHit hit;
		while(Physics.Raycast(origin, move, out hit, move.magnitude, hitMask)) {
			if(shooter == null || !hit.transform.IsChildOf(shooter)) {
				hitObject(hit.collider, hit.point, hit.normal);
				disappear();
				return;
			}
			float passed = hit.distance + 0.01f;
			origin += move.normalized * passed;
			move -= move.normalized * passed;
			if(Vector3.Dot(move, velocity) <= 0f) {
				break;
			}
		}
		transform.position += velocity * Time.deltaTime;
	}

	/// <summary>
	/// A hand bullet hits each body once a swing, however many of the body's colliders it touches.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		GameObject body = other.attachedRigidbody != null ? other.attachedRigidbody.gameObject : other.gameObject;
		if(!isHandBullet || handHits.Contains(body) || (shooter != null && other.transform.IsChildOf(shooter))) {
			return;
		}
		handHits.Add(body);
		hitObject(other, other.transform.position, -transform.forward);
	}

	private T findInParents<T>(Transform t) where T : class {
		for(; t != null; t = t.parent) {
			T found = t.GetComponent<T>();
			if(found != null) {
				return found;
			}
		}
		return null;
	}

	private void hitObject(Collider other, Vector3 point, Vector3 normal) {
		VisualEffectsSingleton effects = VisualEffectsSingleton.Instance;
		ShieldController shield = findInParents<ShieldController>(other.transform);
		NPCCombatStats npc = findInParents<NPCCombatStats>(other.transform);
		DamageReceiverInterface receiver = findInParents<DamageReceiverInterface>(other.transform);
		if(shield != null && shield.IsActive && !firedByEnemy) {
			effects.showShieldParticle(point, normal);
		} else if(npc != null) {
			if(!firedByEnemy) {
				npc.receiveDamage(stats.damage, this);
				effects.showBloodParticle(point, normal);
			}
		} else if(receiver != null) {
			if(firedByEnemy == (receiver is PlayerCombatStats)) {
				receiver.receiveDamage(stats.damage);
				if(!firedByEnemy) effects.showMetalParticle(point, normal);
			}
		} else {
			if(QualityController.Instance.getDecalsEnabled()) effects.SpawnWallDecal(point, normal, decalSize);
			effects.showConcreteParticle(point, normal);
		}
	}

	public void enableCollider() {
		handHits.Clear();
		if(collider != null) {
			collider.enabled = true;
		}
	}

	public void disableCollider() {
		if(collider != null) {
			collider.enabled = false;
		}
	}

	public void disappear() {
		velocity = Vector3.zero;
		if(spawnObject != null) {
			MyFastSpawn.Instance.UnspawnObject(spawnObject);
		} else {
			Destroy(gameObject);
		}
	}
}
