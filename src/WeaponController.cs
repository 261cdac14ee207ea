using UnityEngine;

/// <summary>
/// The player's weapons: the one held (inventory.currentWeapon) and the hand. It fires the held weapon,
/// throws it away when empty and goes back to the hand, and picks up or takes the ammo of a weapon the
/// player walks onto.
/// </summary>
public class WeaponController : MonoBehaviour {

	[System.Serializable]
	public class Inventory {
		public PlayerWeapon currentWeapon;
		public PlayerWeapon handWeapon;
	}

	public Inventory inventory;
	/// <summary>
	/// Where a picked-up weapon is held.
	/// </summary>
	public Transform weaponMount;
	public SoundSpreadEmitter soundEmitter;
	public PlayerWeapon foundWeapon;

	private ShotResponse lastShot;

	void Start() {
		if(inventory.currentWeapon == null) {
			inventory.currentWeapon = inventory.handWeapon;
		}
		if(inventory.handWeapon != null) {
			inventory.handWeapon.registerWeaponController(this);
		}
		if(inventory.currentWeapon != null) {
			inventory.currentWeapon.registerWeaponController(this);
		}
		updateGui(true);
	}

	private GuiReceiver receiver {
		get { return GuiController.Instance.GuiReceiver; }
	}

	private void updateGui(bool newWeapon) {
		PlayerWeapon weapon = inventory.currentWeapon;
		if(weapon == null) {
			return;
		}
		string ammo = weapon.isHand || weapon.infiniteAmmo ? "" : weapon.currentAmmo.ToString();
		if(newWeapon) {
			receiver.setAmmo(ammo);
			receiver.setCrosshairSize(weapon.crosshairSize);
		} else {
			receiver.updateAmmo(ammo);
		}
	}

	public void tryToShoot() {
		PlayerWeapon weapon = inventory.currentWeapon;
		if(weapon == null) {
			return;
		}
		ShotResponse response;
		if(weapon.shoot(out response)) {
			weapon.removeAmmo(-1);
			lastShot = response;
			if(soundEmitter != null) {
				soundEmitter.emitSoundUnfriendly(response.soundRange * response.soundRange);
			}
			updateGui(false);
		} else if(response.ammo == -1 && !weapon.isHand) {
			weapon.throwAwayEmptyWeapon();
			takeWeapon(inventory.handWeapon);
		}
	}

	/// <summary>
	/// The shot clip's fire event: the bullets leave each barrel with the weapon's spread and power.
	/// </summary>
	public void shotEventFromAnimationReceived() {
		PlayerWeapon weapon = inventory.currentWeapon;
		if(lastShot == null || lastShot.bullet == null || weapon == null) {
			return;
		}
		for(int i = 0; i < weapon.weaponComponents.bulletsFiredPerAnimationEvent; i++) {
			foreach(Transform barrel in lastShot.barrels) {
				Vector3 direction = (barrel.forward + Random.insideUnitSphere * lastShot.weaponSpread).normalized;
				FastSpawnObject bullet = MyFastSpawn.Instance.SpawnObject(lastShot.bullet, barrel.position, Quaternion.LookRotation(direction));
				BulletBase b = bullet.GetComponent<BulletBase>();
				if(b != null) {
					b.fire(direction, lastShot.weaponPower, weapon.weaponComponents.bulletStats, transform.root, false);
				}
			}
		}
	}

	/// <summary>
	/// Held fire comes as repeated shoot signals from the GUI, so nothing is left to stop here.
	/// </summary>
	public void shootingFinished() {
	}

	/// <summary>
	/// A weapon of the kind held gives its ammo; another kind can be picked up with the button.
	/// </summary>
	public void enableWeaponToPickup(PlayerWeapon weapon) {
		foundWeapon = weapon;
		PlayerWeapon current = inventory.currentWeapon;
		if(current != null && !current.isHand && current.weaponID == weapon.weaponID) {
			int needed = current.weaponStats.ammoCapacity - current.currentAmmo;
			if(needed > 0) {
				current.addAmmo(weapon.takeAmmoFromLayingWeapon(needed, this));
				updateGui(false);
			}
			return;
		}
		receiver.showPickUpWeaponButton();
	}

	public void disableWeaponToPickup(PlayerWeapon weapon) {
		if(foundWeapon != weapon) {
			return;
		}
		foundWeapon = null;
		receiver.hidePickUpWeaponButton();
	}

	public void pickUpFoundWeapon() {
		PlayerWeapon weapon = foundWeapon;
		if(weapon == null || !weapon.readyToPickUp) {
			return;
		}
		disableWeaponToPickup(weapon);
		PlayerWeapon current = inventory.currentWeapon;
		if(current != null && !current.isHand) {
			current.throwAwayLoadedWeapon(weapon.transform.position);
		}
		weapon.pickUpWeapon();
		takeWeapon(weapon);
	}

	private void takeWeapon(PlayerWeapon weapon) {
		if(weapon == null) {
			return;
		}
		if(!weapon.isHand) {
			weapon.setParent(weaponMount);
			weapon.transform.localPosition = Vector3.zero;
			weapon.transform.localRotation = Quaternion.identity;
		}
		weapon.registerWeaponController(this);
		inventory.currentWeapon = weapon;
		if(weapon.isHand) {
			weapon.readyToShoot = true;
		}
		updateGui(true);
	}
}
