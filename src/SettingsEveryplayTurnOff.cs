/*
 * Declares a component whose Start method does nothing.
 */
using UnityEngine;

public class SettingsEveryplayTurnOff : MonoBehaviour {

	private void Start() {
	}
}
