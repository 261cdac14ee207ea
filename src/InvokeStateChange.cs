/*
 * Puts an `NPC_AI` into a set state, can then move it to a transform, and can play a capped sound
 * effect at this object's position.
 */
using UnityEngine;

public class InvokeStateChange : MonoBehaviour
{
    public NPC_AI aiToChange;
    public NPC_AI.AiState newState;
    
    public bool playSound;
    public AudioClip clip;
    public bool reloateAI;
    public Transform placeToRelocate;
    public void changeState()
    {
        // The state change and the move are skipped when the AI's object is inactive in the
        // hierarchy, but the sound still plays.
        if( aiToChange != null && aiToChange.gameObject.activeInHierarchy)
        {
            aiToChange.changeState(newState);
            if(reloateAI && placeToRelocate != null)
            {
                aiToChange.transform.position = placeToRelocate.position;
            }
        }
        if(playSound)
        {
            SoundManager.PlayCappedSFX(clip, GAMESounds.CAPPED_ID, SoundManager.Instance.volumeSFX, SoundManager.Instance.pitchSFX, transform.position);
        }
        
    }

}
