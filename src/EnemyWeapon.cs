using UnityEngine;

/// <summary>
/// An NPC's or a turret's weapon. Its bullets fly from the barrels towards the target and hurt the
/// player. When the shot is driven by the NPC's animation, the bullets leave on fire().
/// </summary>
public class EnemyWeapon : WeaponBase {
	public Transform weaponPosition;
	public bool getsDestroyedWithNPC = false;

	private Vector3 shotDirection;
	private bool shotPending = false;

	void Awake() {
		if(weaponPosition == null) {
			weaponPosition = transform;
		}
	}

	public void setSoundEmitter(SoundSpreadEmitter emitter) {
		attachEmitter(emitter);
	}

	public void updateTargetPosition(Vector3 targetPosition) {
		shotDirection = (targetPosition - weaponPosition.position).normalized;
	}

	/// <summary>
	/// An NPC's shot in the direction; the NPC re-arms the weapon.
	/// </summary>
	public bool tryToShoot(Vector3 direction) {
		shotDirection = direction;
		return shootNow();
	}

	/// <summary>
	/// A turret's shot along its first barrel; the turret keeps its own pace, so the weapon re-arms at once.
	/// </summary>
	public bool tryToShoot() {
		shotDirection = weaponComponents.Barrels[0].forward;
		bool shot = shootNow();
		if(shot) {
			readyToShoot = true;
		}
		return shot;
	}

	/// <summary>
	/// The base shot without its muzzle flash: fire() shows the flash or flare by the enemy's quality flags.
	/// </summary>
	public override bool shoot(out ShotResponse response) {
		bool useMuzzleFlash = weaponStats.useMuzzleFlash;
		weaponStats.useMuzzleFlash = false;
		bool shot = base.shoot(out response);
		weaponStats.useMuzzleFlash = useMuzzleFlash;
		return shot;
	}

	private bool shootNow() {
		ShotResponse response;
		if(!shoot(out response)) {
			return false;
		}
		shotPending = true;
		if(!shootingInvokedByAnimation) {
			fire();
		}
		return true;
	}

	public void fire() {
		if(!shotPending) {
			return;
		}
		shotPending = false;
		SoundSerialized sound = shootingInvokedByAnimation ? fireSoundOnAnimation : fireSound;
		if(shootingInvokedByAnimation ? playShotSoundOnAnimation : playShotSound) {
			SoundPlayer.playCustomSound(sound, weaponPosition.position);
		}
		if(soundEmitter != null) {
			soundEmitter.emitSoundFriendly(weaponStats.soundRange * weaponStats.soundRange);
		}
		Transform firstBarrel = weaponComponents.Barrels[0];
		QualityController quality = QualityController.Instance;
		if(weaponStats.useMuzzleFlash) {
			if(quality.getEnemyMuzzleFlash()) {
				VisualEffectsSingleton.Instance.showMuzzleFlash(firstBarrel.position, firstBarrel.forward);
			}
		} else if(weaponStats.useFlare) {
			VisualEffectsSingleton.Instance.showConventionalFlare(firstBarrel.position + firstBarrel.forward * weaponStats.flarePositionFromBarrel, firstBarrel, quality.getEnemyFlareImportant(), weaponStats.flareType, weaponStats.flareProbability, false);
		}
		if(!useBullet || weaponComponents.Bullet == null) {
			return;
		}
		foreach(Transform barrel in weaponComponents.Barrels) {
			Vector3 direction = (shotDirection + Random.insideUnitSphere * weaponStats.spread).normalized;
			FastSpawnObject bullet = MyFastSpawn.Instance.SpawnObject(weaponComponents.Bullet, barrel.position, Quaternion.LookRotation(direction));
			BulletBase b = bullet.GetComponent<BulletBase>();
			if(b != null) {
				b.fire(direction, weaponStats.weaponPower, weaponComponents.bulletStats, transform.root, true);
			}
		}
	}

	/// <summary>
	/// Leaves with its NPC: back under the NPC's parent, then unspawned or destroyed.
	/// </summary>
	public void disappearWithAI(Transform aiParent) {
		stopShooting();
		transform.parent = aiParent;
		disappear();
	}
}
