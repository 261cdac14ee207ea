/*
 * Spawns NPCs over time, picking an NPC type by weighted random and a spawn point among the active
 * ones. activate, after an optional delay, resets the total count and either starts repeated
 * tryToSpawn calls or makes one attempt. tryToSpawn checks a cooldown, a scene cap and what is
 * left, then hands the chosen data and point to spawnNPC, which spawns, updates the counts and
 * sets the next cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCSpawner : MonoBehaviour
{
    public bool isRegularSpawner = false;
    /// <summary>
    /// Zero or less means no cap on NPCs in the scene.
    /// </summary>
    public int maxEnemiesOnTheScene;
    public int maxEnemiesToSpawn;
    public int objectsLeftToSpawn;

    private float timeWhenSpawnPossible;
    public float timeBetweenSpawnTries = 1.0f;

    /// <summary>
    /// Zero activates in Start, a positive value after that many seconds, and a negative value
    /// leaves activation to an outside call.
    /// </summary>
    public float timeToActivate = -1;

    public List<NPCSpawnPoint> spawnPoints;

    private List<NPCSpawnPoint> activeSpawnPoints;

    public float minTimeBetweenSpawns = 5.0f;
    public float maxTimeBetweenSpawn = 10.0f;
    
    public List<NPCSpawnData> npcObjects;

    public float delayWhenActivateCalled;
    
    void Start()
    {
        activeSpawnPoints = new List<NPCSpawnPoint>();

        // Set in the past so the cooldown does not hold back the first attempt.
        timeWhenSpawnPossible = Time.time - 1.0f;

        if (timeToActivate == 0.0f)
        {
            activate();
        }
        else if (timeToActivate > 0.0f)
        {
            Invoke("activate", timeToActivate);
        }
    }

    public void actualActivate()
    {
        objectsLeftToSpawn = maxEnemiesToSpawn;
        if (isRegularSpawner)
        {
            InvokeRepeating("tryToSpawn", 0.01f, timeBetweenSpawnTries);
        }
        else
        {
            // A non-regular spawner gets a single attempt, so if any check in tryToSpawn fails
            // nothing is spawned.
            tryToSpawn();
        }
    }

    public void activate()
    {
        if (delayWhenActivateCalled <= 0.0f)
        {
            actualActivate();
        }
        else
        {
            Invoke("actualActivate", delayWhenActivateCalled);
        }
    }

    public void desactivate()
    {
        // Cancels every pending Invoke on this component, including a delayed activate or
        // actualActivate.
        CancelInvoke();
    }

    public void tryToSpawn()
    {
		StaticHelpers.Log ("TryToSpawn");
        if (Time.time < timeWhenSpawnPossible)
        {
            return;
        }
		StaticHelpers.Log ("TryToSpawn 2");
        if (maxEnemiesOnTheScene > 0 && NPCController.Instance.npcCount >= maxEnemiesOnTheScene)
        {
            return;
        }
		StaticHelpers.Log ("TryToSpawn 3");
        // Nothing is left to spawn once the total or every type is used up.
        if (objectsLeftToSpawn <= 0 || npcObjects.Count == 0)
        {
            return;
        }
		StaticHelpers.Log ("TryToSpawn correct");
		spawnNPC(getSpawnData(), getSpawnPoint());
    }

     public NPCSpawnPoint getSpawnPoint()
     {
         if (activeSpawnPoints.Count > 0)
         {
             activeSpawnPoints.RemoveRange(0, activeSpawnPoints.Count);
         }

         for (int i = 0; i < spawnPoints.Count; ++i )
         {
             if (spawnPoints[i].isActive)
             {
                 activeSpawnPoints.Add(spawnPoints[i]);
             }
         }

         // With no active point the choice falls back to all points.
         if (activeSpawnPoints.Count < 1)
         {
             activeSpawnPoints.AddRange(spawnPoints);
         }

         int indexOfPoint = Random.Range(0, activeSpawnPoints.Count);
         return activeSpawnPoints[indexOfPoint];

     }

     public NPCSpawnData getSpawnData()
     {
         float sumBefore = 0.0f;
         float cProb = Random.value;

         // get sum of all probabilities
         float sumProb = 0.0f;

         for (int i = 0; i < npcObjects.Count; ++i)
         {
             sumProb += npcObjects[i].probalility;
         }

         cProb = cProb * sumProb;

         // get cProb index
         int objIndexToSpawn = -1;
         int forCounter = npcObjects.Count;
         // Walks the cumulative weights until they reach the scaled draw, never passing the last
         // entry or index 100. Example: weights 1 and 3 with Random.value 0.5 give a target of 2;
         // index 0 brings the sum to 1, index 1 to 4, so the second entry is returned.
         while(objIndexToSpawn < 100 && ( (sumBefore < cProb) && objIndexToSpawn < forCounter - 1))
         {
             ++objIndexToSpawn;
             sumBefore += npcObjects[objIndexToSpawn].probalility;
         }

         // A draw of exactly 0 never enters the loop and picks the first entry.
         if (objIndexToSpawn < 0)
         {
             return npcObjects[0];
         }
         return npcObjects[objIndexToSpawn];
     }

     public void spawnNPC(NPCSpawnData objToSpawnData, NPCSpawnPoint spawnPoint)
     {
         // An exhausted type returns without using up the total or starting the cooldown.
         if (objToSpawnData.enemiesLeftOfThisType <= 0)
         {
             return;
         }

         if (spawnPoint.spawnPosition == null)
         {
             StaticHelpers.Log("spawn point position is null");
         }

         GameObject objectSpawned = objToSpawnData.spawnNPCObject(spawnPoint.spawnPosition, null);
         spawnPoint.ShowSpawnAndGetActive();

         var npcScript = objectSpawned != null ? objectSpawned.GetComponent<NPC_AI>() : null;
         // The type's count drops only when the spawned object has NPC_AI, and an exhausted type
         // is removed so later draws skip it.
         if (npcScript != null)
         {
             objToSpawnData.enemiesLeftOfThisType--;
             if (objToSpawnData.enemiesLeftOfThisType <= 0)
             {
                 npcObjects.Remove(objToSpawnData);
             }
         }

         // The total and cooldown are updated whether or not an NPC was spawned.
         timeWhenSpawnPossible = Time.time + Random.Range(minTimeBetweenSpawns, maxTimeBetweenSpawn);
         objectsLeftToSpawn--;
         if (objectsLeftToSpawn <= 0)
         {
             CancelInvoke("tryToSpawn");
         }
     }
}
