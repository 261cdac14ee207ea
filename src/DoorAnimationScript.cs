/*
 * Drives a set of doors from a trigger zone. Colliders on activeMask layers are counted on entry
 * and exit; each entry opens all doors and cancels any pending close, and the last exit schedules
 * a close. The doors call back doorsOpening and doorsClosing, which merge or split the two sound
 * areas and may emit a sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoorAnimationScript : MonoBehaviour
{
	public float soundRange = 7;
	public float closeAfterExitTime = 3;
	public LayerMask activeMask;
	public LayerMask soundEmittingMask;
	
	private int lastCollisionLayer;
	
	private SoundSpreadEmitter soundEmitter;
	
	public List<Collider> colliders;
	public List<DoorMovable> doors;
	
	public SoundSpreadArea areaToMerge1;
	public SoundSpreadArea areaToMerge2;
	
	void Start ()
	{	
		soundEmitter = gameObject.GetComponent<SoundSpreadEmitter>();
		if (soundEmitter != null)
		{
			soundEmitter.addArea(areaToMerge1);
			soundEmitter.addArea(areaToMerge2);
		}
		
		// Replaces whatever list the inspector assigned, so the list holds only colliders that
		// entered while this component ran.
		colliders = new List<Collider>();
	}
	
	public void OnTriggerEnter(Collider col)
	{
		int collisionLayer = col.gameObject.layer;
		lastCollisionLayer = collisionLayer;
		// Bit n of the mask stands for layer n; layer 8 tests the bit value 256.
		if((( 1<<collisionLayer) & activeMask) != 0)
		{
			CancelInvoke();
			colliders.Add(col);
			tryToOpen();
		}
	}
	
	public void OnTriggerExit(Collider col)
	{	
		int collisionLayer = col.gameObject.layer;
		if((( 1<<collisionLayer) & activeMask) != 0 && colliders.Contains(col))
		{
			colliders.Remove(col);
			// A closeAfterExitTime of zero or less leaves the doors open after everyone leaves.
			if(colliders.Count == 0 && closeAfterExitTime > 0)
			{
				Invoke("closeDoorsAfterTime", closeAfterExitTime);
			}
		}
	}
						
	public void tryToOpen()
	{
		if(doors == null || doors.Count <= 0)
			return;
		foreach(DoorMovable door in doors)
		{
			door.openDoors();
		}
	}
							
	public void tryToClose()
	{						
		if(doors == null || doors.Count <= 0)
			return;
		foreach(DoorMovable door in doors)
		{
			door.closeDoors();
		}
	}
						
	public void doorsOpening()
	{
		if (areaToMerge1 != null && areaToMerge2 != null)
		{
			SoundSpreadController.Instance.mergeAreas(areaToMerge1, areaToMerge2);
		}
		// The sound check uses the layer of the last collider to enter, active or not, and the
		// range is passed squared, so 7 becomes 49.
		if (soundEmitter != null && (( 1<<lastCollisionLayer) & soundEmittingMask) != 0)
			soundEmitter.emitSoundUnfriendly(soundRange * soundRange);
	}
	
	public void doorsClosing()
	{
		if (areaToMerge1 != null && areaToMerge2 != null)
		{
			SoundSpreadController.Instance.unmergeAreas(areaToMerge1, areaToMerge2);
		}
	}
	
	private void closeDoorsAfterTime()
	{
		tryToClose();
	}
	
}
