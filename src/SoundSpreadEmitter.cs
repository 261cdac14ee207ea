/*
 * Keeps the list of SoundSpreadArea objects this emitter belongs to and, on each emit, sends
 * SoundSpreadController.Instance one SoundSpreadData per area, carrying the current position, the
 * squared range and a flag that is true for unfriendly sounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class SoundSpreadEmitter : MonoBehaviour
{
    public List<SoundSpreadArea> currentAreas;

    private Transform _transform;

    private void Awake()
    {
        _transform = transform;
        // Starts empty and replaces any list set in the inspector, so addArea and removeArea need
        // Awake to have run first.
        currentAreas = new List<SoundSpreadArea>();
    }

    public void addArea(SoundSpreadArea area)
    {
        if (area == null)
        {
            return;
        }
        
        // The Contains check keeps each area in the list at most once, so one emit never sends two
        // checks for the same area.
        if (!currentAreas.Contains(area))
        {
            currentAreas.Add(area);
        }
    }

    public void removeArea(SoundSpreadArea area)
    {
        if (area == null)
        {
            return;
        }
        
        if (currentAreas.Contains(area))
        {
            currentAreas.Remove(area);
        }
    }

    public void emitSoundFriendly(float rangeSquare)
    {
        if (currentAreas != null && currentAreas.Count > 0)
        {
            // An emitter inside two overlapping areas issues two checks for the same sound, one
            // per area.
            for (int i = 0; i < currentAreas.Count; i++)
            {
                SoundSpreadController.Instance.checkSoundEmitted(new SoundSpreadData(_transform.position,rangeSquare,currentAreas[i],false));
            }
        }
    }

    public void emitSoundUnfriendly(float rangeSquare)
    {
        if (currentAreas != null && currentAreas.Count > 0)
        {
            for (int i = 0; i < currentAreas.Count; i++)
            {
                SoundSpreadController.Instance.checkSoundEmitted(new SoundSpreadData(_transform.position, rangeSquare, currentAreas[i], true));
            }
        }
    }
}
