/*
 * SoundSpreadData carries one emitted sound, and the controller hands it on to detectors. The
 * controller is a lazily found or created singleton. checkSoundEmitted collects the origin area
 * plus the areas directly merged into it, then asks every detector listed in those areas to try to
 * detect the sound. Merges reach one hop only: areas merged into a merged area are not checked.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class SoundSpreadData {
    public Vector3 origin;
    /// <summary>
    /// Range already squared and passed on unchanged. For example, a range of 10 is stored as 100.
    /// </summary>
    public float sqrRange;
    public SoundSpreadArea areaOrigin;
    public bool isAlertWithLocation;

    public SoundSpreadData(Vector3 pos, float rangeSquare, SoundSpreadArea area, bool withLocation) {
        origin = pos;
        sqrRange = rangeSquare;
        areaOrigin = area;
        isAlertWithLocation = withLocation;
    }
}

public class SoundSpreadController : MonoBehaviour {
    private static SoundSpreadController instance; 
    /// <summary>
    /// Read in each area's Awake as the delay in seconds before its trigger is enabled.
    /// </summary>
    public float timeToActivateAreas = 0.01f;

    /// <summary>
    /// First uses the cached instance. Then it looks for a GameObject named exactly
    /// "SoundSpreadController" and adds the component if it is missing. If there is no such object,
    /// it creates one.
    /// </summary>
    public static SoundSpreadController Instance {
        get {
            if (instance == null) {
                GameObject instanceGO = GameObject.Find("SoundSpreadController");
                if (instanceGO != null) {
                    SoundSpreadController scriptInstance = instanceGO.GetComponent<SoundSpreadController>();
                    if (scriptInstance != null) {
                        instance = scriptInstance;
                    } else {
                        instance = instanceGO.AddComponent<SoundSpreadController>();
                    }
                } else {
                    instanceGO = new GameObject("SoundSpreadController");
                    instance = instanceGO.AddComponent<SoundSpreadController>();
                }
            }           
   
            return instance;

        }
    }

    /// <summary>
    /// sound.areaOrigin is dereferenced, so a null origin throws. A detector listed in both the
    /// origin and a merged area is asked once for each area.
    /// </summary>
    public void checkSoundEmitted(SoundSpreadData sound) {
        List<SoundSpreadArea> areasToCheck = new List<SoundSpreadArea>();
        areasToCheck.Add(sound.areaOrigin);

        if (sound.areaOrigin.mergedAreas != null && sound.areaOrigin.mergedAreas.Count > 0) {
            for (int i = 0; i < sound.areaOrigin.mergedAreas.Count; i++) {
                areasToCheck.Add(sound.areaOrigin.mergedAreas[i]);
            }
        }

        int areasToCheckCount = areasToCheck.Count;
        if (areasToCheckCount < 1) {
            return;
        }

        for (int i = 0; i < areasToCheckCount; i++) {
            if (areasToCheck[i].soundDetectors != null && areasToCheck[i].soundDetectors.Count > 0) {
                for (int j = 0, soundDetectorsCount = areasToCheck[i].soundDetectors.Count; j < soundDetectorsCount; j++) {
                    areasToCheck[i].soundDetectors[j].tryToDetectSound(sound.sqrRange, sound.origin, sound.isAlertWithLocation);
                }
            }
        }       
    }

    /// <summary>
    /// Adds each area to the other's list, so a sound starting in either one reaches the detectors
    /// of both.
    /// </summary>
    public void mergeAreas(SoundSpreadArea areaOne, SoundSpreadArea areaTwo) {
        areaOne.addMergedArea(areaTwo);
        areaTwo.addMergedArea(areaOne);
    }

    public void unmergeAreas(SoundSpreadArea areaOne, SoundSpreadArea areaTwo) {
        areaOne.removeMergedArea(areaTwo);
        areaTwo.removeMergedArea(areaOne);
    }
}
