using UnityEngine;

/// <summary>
/// A trigger volume that reacts to objects on triggerMask, and with isTagRequired only to those tagged
/// tagIfRequired.
/// </summary>
public class TriggerBase : MonoBehaviour {
	public LayerMask triggerMask = -1;
	public bool isTagRequired = false;
	public string tagIfRequired = "Player";

	protected GameObject objectThatTriggered;

	public GameObject ObjectThatTriggered {
		get { return objectThatTriggered; }
	}

	protected virtual void Awake() {
	}

	void OnTriggerEnter(Collider col) {
		if(((1 << col.gameObject.layer) & triggerMask.value) == 0) {
			return;
		}
		if(isTagRequired && col.gameObject.tag != tagIfRequired) {
			return;
		}
		objectThatTriggered = col.gameObject;
		processTriggerEntered();
	}

	public virtual void processTriggerEntered() {
		StaticHelpers.Log("TriggerBase.processTriggerEntered " + name);
	}
}
