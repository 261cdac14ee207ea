/*
 * Holds lists of spawn objects and spawn points, with no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCTriggerSpawner : MonoBehaviour {

    public List<NPCSpawnObject> spawnObjects;
    public List<NPCSpawnPoint> spawnPoints;
}
