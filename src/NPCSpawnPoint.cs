/*
 * Marks where NPCs appear, plays a sound and an optional effect for each spawn, and counts down an
 * optional spawn limit. Colliders on the chosen layers switch the point off while they are inside
 * its trigger and back on when the last one leaves, unless the limit is used up. NPCSpawner reads
 * isActive to choose points and calls ShowSpawnAndGetActive after each spawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCSpawnPoint : MonoBehaviour {

	
	public bool isActive = true;

    public bool useEffect = false;
    private bool fakeLight = false;
    public Transform spawnPosition;
    public bool playAudio = true;
    public AudioSource audioSource;
    public SoundSerialized spawnSound;
    public Renderer helperToHide;

    public SpawnEffectController spawnEffect;

    /// <summary>
    /// A negative limit means no limit, since the remaining count only goes down while above zero.
    /// </summary>
    public int maxObjectsToSpawn = -1;
    private int NPCLeftToSpawn = -1;

	public LayerMask layersThatDisableSpawnPoint;

	public List<Collider> collidersWithinSpawnPoint;

	public void Awake()
    {
        if (spawnPosition == null)
        {
            spawnPosition = transform;
        }
        NPCLeftToSpawn = maxObjectsToSpawn;

        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }


        if (helperToHide != null)
        {
            helperToHide.enabled = false;
        }

		if (collidersWithinSpawnPoint == null)
		{
			collidersWithinSpawnPoint = new List<Collider>();
		}
    }

    public void activate()
    {
        isActive = true;
    }

    public void desactivate()
    {
        isActive = false;
        
    }

    public bool ShowSpawnAndGetActive()
    {
        if (playAudio)
        {
            if (audioSource != null)
            {
                SoundPlayer.playCustomSound(spawnSound, audioSource);
            }
            else
            {
                SoundPlayer.playCustomSound(spawnSound, transform.position);
            }
            
        }

        if (useEffect)
        {
            spawnEffect.showSpawnEffect();
        }

        // Example: a limit of 2 gives 1 and true on the first call, then 0 and false on the
        // second, which also switches the point off.
        if (NPCLeftToSpawn > 0)
        {
            NPCLeftToSpawn--;
        }

        if (NPCLeftToSpawn == 0)
        {
            isActive = false;
            return false;
        }
        return true;
    }

	protected void OnTriggerEnter(Collider col)
	{
		var colLayer = col.gameObject.layer;

		// Tests the bit of the collider's layer against the mask.
		if ( (( 1 << colLayer) & layersThatDisableSpawnPoint.value) != 0)
		{
			collidersWithinSpawnPoint.Add(col);
			var npc = col.GetComponent<NPC_AI>();

			if (npc != null)
			{
				// An NPC entering the trigger is handed this point through
				// SpawnPointToReactivateUponDeath.
				npc.SpawnPointToReactivateUponDeath = this;
			}

			desactivate();
		}
	}

	public void OnTriggerExit(Collider col)
	{
		var colLayer = col.gameObject.layer;
		
		if ( (( 1 << colLayer) & layersThatDisableSpawnPoint.value) != 0 && collidersWithinSpawnPoint.Contains(col) )
		{
			collidersWithinSpawnPoint.Remove(col);

			// A point whose limit is used up stays off.
			if (collidersWithinSpawnPoint.Count < 1 && NPCLeftToSpawn != 0)
			{
				activate();
			}
		}
	}
}
