using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the player: the points enemies look and aim at, and where the player has moved lately, for aiming
/// with lead.
/// </summary>
public class VisibilityPoints : MonoBehaviour {
	public List<Transform> points;
	public Transform targetPoint;
	public Transform upperTargetPoint;
	public float historyTime = 1f;

	private List<Vector3> positions = new List<Vector3>();
	private List<float> times = new List<float>();

	void FixedUpdate() {
		positions.Add(transform.position);
		times.Add(Time.time);
		while(times.Count > 2 && times[1] < Time.time - historyTime) {
			positions.RemoveAt(0);
			times.RemoveAt(0);
		}
	}

	/// <summary>
	/// The movement over about the last seconds, as far back as the history goes; the time is never zero.
	/// </summary>
	public SingleMovement getMovementInTime(float seconds) {
		SingleMovement movement = new SingleMovement();
		movement.timeDelta = Mathf.Max(seconds, Time.fixedDeltaTime);
		int i = times.Count - 1;
		while(i > 0 && times[i - 1] >= Time.time - seconds) {
			i--;
		}
		if(i >= 0 && Time.time - times[i] > 0f) {
			movement.step = transform.position - positions[i];
			movement.timeDelta = Time.time - times[i];
		}
		return movement;
	}

	/// <summary>
	/// True while the player holds a weapon other than the hand.
	/// </summary>
	public bool checkIfTargetIsArmed() {
		WeaponController weaponController = FindObjectOfType<WeaponController>();
		return weaponController != null && weaponController.inventory.currentWeapon != null && !weaponController.inventory.currentWeapon.isHand;
	}
}
