/*
 * Activates lists of turrets and spawners when the base trigger reports an entry, and can
 * deactivate on exit, each after an optional delay. Entry and exit both cancel pending `Invoke`
 * calls, so the latest event wins within a delay window. The trigger can also be scaled up while
 * entered and restored on exit.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCActivatorTrigger : TriggerBase {
	public List<TowerController> turretsToActivate;
	public List<NPCSpawner> spawnersToActivate;
	
	public float activateNPCsDelay;
	
	public bool desactivateNPCsOnExit = false;
	public float desactivateNPCsDelay;
	
	bool isNPCsActivated = false;

	public float IncreaseSizeAfterEnteredFactor = 1.0f;
	Vector3 startScale;
	Vector3 activeScale;

	private Transform _transform;

	void Awake() {
		base.Awake();
		_transform = transform;
		startScale = _transform.localScale;
		// Computed once here. A factor of 1.5 turns a scale of 2 into 3 while entered, and factors
		// of 1 or less leave the scale alone.
		activeScale = startScale * IncreaseSizeAfterEnteredFactor;
	}


	void OnTriggerExit(Collider col) {
		int hitLayer = col.gameObject.layer;
		// Filters by the inherited `triggerMask` layer bits and, when `isTagRequired` is set, by
		// tag.
		if(((1 << hitLayer) & triggerMask.value) != 0) {
			if (isTagRequired && col.gameObject.tag != tagIfRequired) {
				return;
			}
			processTriggerExit();
		}
	}

	public void processTriggerExit() {
		if (IncreaseSizeAfterEnteredFactor > 1.0f) {
			_transform.localScale = startScale;
		}
		if(desactivateNPCsOnExit) {
			// Cancelling here also drops a still pending activation, so leaving before
			// `activateNPCsDelay` elapses means the NPCs are never activated.
			CancelInvoke();
			if(desactivateNPCsDelay <= 0) {
				desactivateNPCs();
			}
			else {
				Invoke("desactivateNPCs", desactivateNPCsDelay);
			}
		}
	}

	public override void processTriggerEntered() {
		StaticHelpers.Log("NPCActivator.processtriggerentered");
		base.processTriggerEntered();
		// Re-entering during `desactivateNPCsDelay` cancels the scheduled deactivation, so the
		// NPCs stay active.
		CancelInvoke();
		base.processTriggerEntered();
		if(activateNPCsDelay <= 0) {
			activateNPCs();
		}
		else {
			Invoke("activateNPCs", activateNPCsDelay);
		}
		if (IncreaseSizeAfterEnteredFactor > 1.0f) {
			_transform.localScale = activeScale;
		}
	}

	/// <summary>
	/// Turrets are activated before spawners, and null entries in either list are skipped.
	/// </summary>
	void activateNPCs() {

		activateTurrets();
		activateSpawners();
	}

	private void activateSpawners() {
		if(spawnersToActivate == null||spawnersToActivate.Count < 1) {
			return;
		}
		int spsCount = spawnersToActivate.Count;
		for (int t = 0; t < spsCount; t++) {
			if (spawnersToActivate[t] != null) {
				spawnersToActivate[t].activate();
			}
		}
	}

	private void desactivateSpawners() {
		if(spawnersToActivate == null||spawnersToActivate.Count < 1) {
			return;
		}
		int spsCount = spawnersToActivate.Count;
		for (int t = 0; t < spsCount; t++) {
			if (spawnersToActivate[t] != null) {
				spawnersToActivate[t].desactivate();
			}
		}
	}

	private void activateTurrets() {
		if(turretsToActivate == null||turretsToActivate.Count < 1) {
			return;
		}
		int turretCount = turretsToActivate.Count;
		for (int t = 0; t < turretCount; t++) {
			if (turretsToActivate[t] != null) {
				turretsToActivate[t].activate();
			}
		}
	}

	private void desactivateTurrets() {
		if(turretsToActivate == null||turretsToActivate.Count < 1) {
			return;
		}
		int turretCount = turretsToActivate.Count;
		for (int t = 0; t < turretCount; t++) {
			if (turretsToActivate[t] != null) {
				turretsToActivate[t].desactivate();
			}
		}
	}
	
	void desactivateNPCs() {
		desactivateTurrets();
	}	
}
