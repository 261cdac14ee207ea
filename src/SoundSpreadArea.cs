/*
 * Trigger volume that records which sound detectors stand inside it and tells emitters when they
 * enter or leave it, so the controller can reach every detector in an emitter's area. Awake keeps
 * the trigger off and turns it on after the controller's timeToActivateAreas delay. Merged areas
 * are linked in both directions by the controller's mergeAreas, so a sound can reach detectors in
 * a linked area.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SoundSpreadArea : MonoBehaviour {
    public List<SoundSpreadArea> mergedAreas;
    public List<SoundSpreadDetector> soundDetectors;

    void Awake() {
        collider.enabled = false;
        // A list filled in the inspector is kept. A null or empty one is replaced with a new list,
        // so later Contains and Add calls never meet null.
        if (mergedAreas == null || mergedAreas.Count < 1) {
            mergedAreas = new List<SoundSpreadArea>();
        }
        if (soundDetectors == null || soundDetectors.Count < 1) {
            soundDetectors = new List<SoundSpreadDetector>();
        }
        // Reading Instance here creates a controller object if none exists yet. Invoke finds
        // "activate" by its string name, so renaming that method stops the delayed activation
        // without a compile error.
        if (SoundSpreadController.Instance.timeToActivateAreas > 0) {
            Invoke("activate", SoundSpreadController.Instance.timeToActivateAreas);
        } else {
            activate();
        }
    }

    private void activate() {
        collider.enabled = true;
    }

    private void desactivate() {
        collider.enabled = false;
    }

    /// <summary>
    /// The two checks are independent, so an object with both components is handled as both. The
    /// Contains guard keeps a detector from being listed twice when it re-enters.
    /// </summary>
    void OnTriggerEnter(Collider col) {
        SoundSpreadEmitter soundSpreadEmitter = col.gameObject.GetComponent<SoundSpreadEmitter>();
        if (soundSpreadEmitter != null) {
            soundSpreadEmitter.addArea(this);
        }
        SoundSpreadDetector soundDetector = col.gameObject.GetComponent<SoundSpreadDetector>();
        if (soundDetector != null) {
            if (! soundDetectors.Contains(soundDetector)) {
                soundDetectors.Add(soundDetector);
            }
        }
    }

    void OnTriggerExit(Collider col) {
        SoundSpreadEmitter soundSpreadEmitter = col.gameObject.GetComponent<SoundSpreadEmitter>();
        if (soundSpreadEmitter != null) {
            soundSpreadEmitter.removeArea(this);
        }
        SoundSpreadDetector soundDetector = col.gameObject.GetComponent<SoundSpreadDetector>();
        if (soundDetector != null) {
            if (soundDetectors.Contains(soundDetector)) {
                soundDetectors.Remove(soundDetector);
            }
        }
    }

    /// <summary>
    /// Adds only this side of the link; mergeAreas calls this on both areas.
    /// </summary>
    public void addMergedArea(SoundSpreadArea areaToMerge) {
        if (mergedAreas == null) {
            mergedAreas = new List<SoundSpreadArea>();
        }
        if (! mergedAreas.Contains(areaToMerge)) {
            mergedAreas.Add(areaToMerge);
        }
    }

    public void removeMergedArea(SoundSpreadArea areaToMerge) {
        if (mergedAreas == null) {
            mergedAreas = new List<SoundSpreadArea>();
        }
        if (mergedAreas.Contains(areaToMerge)) {
            mergedAreas.Remove(areaToMerge);
        }
    }
}
