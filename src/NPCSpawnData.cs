/*
 * Describes one spawnable NPC type; when usePreset is set, spawnNPCObject copies the preset's
 * values into spawnObject before spawning it at the given transform under the given parent.
 */
using System;
using UnityEngine;

[Serializable()]
public class NPCSpawnData {
	public NPCSpawnPreset predefinedNPC;
	public NPCSpawnObject spawnObject;
	public int enemiesLeftOfThisType;
	
	public bool usePreset = true;
	public float probalility = 1.0f;

	public GameObject spawnNPCObject(Transform spawnTransform_, Transform parentTransform_){
		if(usePreset){
			predefinedNPC.setPresetValues();
			spawnObject.correctValuesFromPresset(predefinedNPC);
		}
		return spawnObject.spawnObject(spawnTransform_, parentTransform_);
	}
}
