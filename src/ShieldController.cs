using UnityEngine;

/// <summary>
/// An NPC's shield: while active, its object is shown and bullets that hit the NPC do no damage.
/// </summary>
public class ShieldController : MonoBehaviour {
	public GameObject shieldObject;
	private bool isActive = false;

	public bool IsActive {
		get { return isActive; }
	}

	public void activateShield() {
		isActive = true;
		NGUITools.SetActive(shieldObject, true);
	}

	public void deactivateShield() {
		isActive = false;
		NGUITools.SetActive(shieldObject, false);
	}
}
