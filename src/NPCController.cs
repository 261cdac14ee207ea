/*
 * Keeps a scene-wide registry of NPC_AI instances, together with shared materials and weapon
 * fast-spawn prefabs. Instance looks up a GameObject named NPCController and adds the component if
 * it is missing, or creates the object when none exists. It then runs startState to count the
 * non-null entries. addNPC and removeNPC keep npcCount in step with the list, counting only
 * non-null entries, and setPlayerObject hands the player transform to every registered NPC.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCController : MonoBehaviour {
	private static NPCController instance;

	public List<NPC_AI> npcs;
	public int npcCount;
	
	
	#region materials
	//npcs
	public 	Material whiteMaterial;
	public 	Material blackMaterial;
	public 	Material redMaterail;
	public 	Material reflectiveMaterial;
	//death
	public 	Material whiteDeadMaterial;
	public 	Material blackDeadMaterial;
	public 	Material redDeadMaterail;
	public 	Material reflectiveDeadMaterial;
	#endregion
	
		public FastSpawnObject laserRifle;
		public FastSpawnObject laser;
		public FastSpawnObject laserAutomatic;
		public FastSpawnObject shotgun;
	
		//Weapon used by player, set them in editor
		public FastSpawnObject playerLaserRifle;
		public FastSpawnObject playerLaser;
		public FastSpawnObject playerLaserAutomatic;
		public FastSpawnObject playerShotgun;
	
	public static NPCController Instance {
		get {
			// The lookup runs only while no instance is cached, so startState counts the
			// editor-assigned list on first access.
			if(instance == null){
				GameObject spawnObject = GameObject.Find("NPCController");
				if(spawnObject != null){
					NPCController npcControl = spawnObject.GetComponent<NPCController>();
					if(npcControl != null){
						instance = npcControl;
					} else {
						npcControl = spawnObject.AddComponent<NPCController>();
					}
					instance = npcControl;
					instance.startState();
				} else {
					spawnObject = new GameObject("NPCController");
					instance = spawnObject.AddComponent<NPCController>();
					instance.startState();
				}
			}
			return instance;
		}
	}
	
	public void startState(){
		int npcC = 0;
		if(npcs != null && npcs.Count > 0){
			for(int i =0; i < npcs.Count; i++){
				if(npcs[i] != null){
					npcC++;
				}
			}
		}
		npcCount = npcC;
	}
	
	public void setPlayerObject(Transform playerTf){
		// Requires npcs to exist; an empty list returns at once.
		int count = npcs.Count;
		if(count == 0){return;}
		for(int i = 0; i < count; i++){
			if(npcs[i] != null){
				npcs[i].setPlayerObject(playerTf);
			}
		}
	}
	
	public void addNPC(NPC_AI ai){
		if(npcs == null){
			npcs = new List<NPC_AI>();
		}
		// Duplicates are ignored; a null entry can be added once but is not counted.
		if(!npcs.Contains(ai)){
			npcs.Add(ai);
			if(ai != null){ 
				npcCount++;
			}
		}
	}
	
	public void removeNPC(NPC_AI ai){
		if(npcs == null){return;}
		if(npcs.Contains(ai)){
			// A null entry is removed without changing the count, matching addNPC.
			if(ai != null){ 
				npcCount--;
			}
			npcs.Remove(ai);
		}
	}
	
}
