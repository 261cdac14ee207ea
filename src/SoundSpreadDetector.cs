/*
 * Relays a heard sound to the attached NPC_AI and TowerController, whichever are set, but only
 * when the sound's origin lies strictly inside both this listener's range and the sound's own
 * range, comparing squared distances.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class SoundSpreadDetector : MonoBehaviour
{
    private Transform _transform;
    private Vector3 soundHeardOrigin;
    public NPC_AI AI;
    public TowerController towerController;

    public float range = 10f;
    /// <summary>
    /// Recomputed from range in Awake, so later edits to range are not picked up.
    /// </summary>
    private float sqrRange = 100f;

    private void Awake()
    {
        _transform = transform;
        sqrRange = range*range;
    }

    public void tryToDetectSound(float sqrSoundRange,Vector3 origin, bool isLocating)
    {
        if (_transform == null)
        {
            return;
        }

        float dist = (_transform.position - origin).sqrMagnitude;
        // Example: an origin 6 units away gives 36, which is under 100 for range 10, so the sound
        // is heard only if sqrSoundRange exceeds 36.
        if (dist < sqrRange && dist < sqrSoundRange)
        {
            notifyOfSoundDetected(sqrSoundRange, origin, isLocating);
        }
    }

    public void notifyOfSoundDetected(float sqrSoundRange , Vector3 origin, bool isLocating)
    {
        soundHeardOrigin = origin;
        if (AI != null)
        {
            AI.heardSound(soundHeardOrigin, isLocating);    
        }

        if (towerController != null)
        {
            towerController.heardSound(soundHeardOrigin, isLocating);
        }
    }

    public Vector3 SoundHeardOrigin
    {
        get { return soundHeardOrigin; }
        set { soundHeardOrigin = value; }
    }
}
