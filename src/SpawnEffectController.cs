using UnityEngine;

/// <summary>
/// Shows the spawn effect object for effectTime seconds.
/// </summary>
public class SpawnEffectController : MonoBehaviour {
	public GameObject effect;
	public float effectTime = 1f;

	public void showSpawnEffect() {
		NGUITools.SetActive(effect, true);
		CancelInvoke("hideSpawnEffect");
		Invoke("hideSpawnEffect", effectTime);
	}

	void hideSpawnEffect() {
		NGUITools.SetActive(effect, false);
	}
}
