/*
 * Drives a silo hatch with one legacy Animation clip named "open", played forward to open and
 * backward to hide. canOpen and canHide gate each request. A request that arrives while blocked is
 * stored in willingToOpen or willingToHide and replayed when completion is reported through
 * lowerCheckpoint or upperCheckpoint, which pick hideCompleted or openCompleted from isMovingUp.
 * Completion notifies each registered TowerController; opening also calls each objectsToCallOnOpen
 * receiver, after its delay when that is positive. Lift and hatch sound methods use the same
 * isMovingUp direction.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// this class responsible for opening and closing silos from destructible towers
/// </summary>
public class Silo : MonoBehaviour
{
    public bool openOnStart;

    public bool canHide;

    public bool canOpen;

    private bool willingToHide;

    private bool willingToOpen;

    private List<TowerController> turretsToNotify;

    private NPC_AI aiToNotify;
    private Animation _animation;

    private string animationString = "open";

    public bool isMovingUp = true;

    private bool isOpen = false;

    public SoundSerialized hatchOpeningSound, hatchClosedSound, liftSoundLoop;

    private bool isLiftPlaying = false;

    public AudioSource liftAudioSource;

    private Transform _transform;

    public List<EventReceiverData> objectsToCallOnOpen;

    void Awake()
    {
        turretsToNotify = new List<TowerController>();
        this._transform = transform;
        _animation = animation;
        // Starting open puts the clip at its end so the pose is already open, and only hide is
        // allowed next; otherwise the clip sits at 0 and only open is allowed.
        if (openOnStart)
        {
            isOpen = true;
            canOpen = false;
            canHide = true;

            _animation[animationString].time = _animation[animationString].length;
        }
        else
        {
            _animation[animationString].time = 0f;
            canOpen = true;
            canHide = false;

            isOpen = false;
        }
    }

    public void hide()
    {
        StaticHelpers.Log("Silo.hide");        

        willingToHide = false;
        willingToOpen = false;
        if (canHide)
        {
            isOpen = false;
            // Reverse play starts 0.001 before the clip's end, and speed -1 runs it back toward 0.
            _animation[animationString].time = _animation[animationString].length - 0.001f;
            _animation[animationString].speed = -1;

            isMovingUp = false;
            _animation.Play();
            canHide = false;
            // Both gates stay false while the clip plays, so any open or hide that arrives
            // mid-animation is queued in the willing flags instead.
            canOpen = false;
        }
        else
        {
            willingToHide = true;
        }
    }

    public void open()
    {
       StaticHelpers.Log("Silo.open");

        willingToHide = false;
        willingToOpen = false;

        if (canOpen)
        {
            if (turretsToNotify != null)
            {
                foreach (TowerController TC in turretsToNotify)
                {
                    TC.toggleRenderersVisibility(true);
                }
            }
           

            StaticHelpers.Log("Silo.open ok.OPEN");
            _animation[animationString].time = 0f;
            _animation[animationString].speed = 1;
            isMovingUp = true;
            _animation.Play();
            canHide = false;
            canOpen = false;
        }
        else
        {
            willingToOpen = true;
        }
    }

    /// <summary>
    /// Only the checkpoint that matches the current direction counts, so each one triggers at most
    /// the completion for the play now running.
    /// </summary>
    public void lowerCheckpoint()
    {
        if (!isMovingUp)
        {
            hideCompleted();
        }
    }

    public void upperCheckpoint()
    {
        if (isMovingUp)
        {
            openCompleted();
        }
    }
    /// <summary>
    /// called when silo animation actually done - used via callback
    /// </summary>
    public void hideCompleted()
    {
        // canHide is not set here, so after closing only open is allowed. A queued open starts at
        // once, before the towers receive siloClosed.
        canOpen = true;
        if (willingToOpen)
        {
            willingToOpen = false;
            open();
        }
        if (turretsToNotify != null && turretsToNotify.Count > 0)
        {
            foreach (TowerController TC in turretsToNotify)
            {
                TC.siloClosed();
            }
        }
    }
    /// <summary>
    /// called when silo animation actually done - used via callback.
    /// </summary>
    public void openCompleted()
    {
        
        isOpen = true;
        canHide = true;
        // A queued hide starts before the notifications below, so towers get siloOpened and the
        // receivers are called while the hatch is already closing again.
        if (willingToHide)
        {
            willingToHide = false;
            hide();
        }
        if (turretsToNotify != null && turretsToNotify.Count > 0)
        {
            foreach (TowerController TC in turretsToNotify)
            {
                TC.siloOpened();
            }
        }
        if (objectsToCallOnOpen != null && objectsToCallOnOpen.Count > 0)
        {
            for (int i = 0; i < objectsToCallOnOpen.Count; i++)
            {
                // The delay is measured with Time.realtimeSinceStartup, so it runs in real time
                // regardless of Time.timeScale. The coroutine is started by its name string.
                if (this.objectsToCallOnOpen[i].delay > 0)
                {
                    StartCoroutine("delayedSendMessage", objectsToCallOnOpen[i]);
                }
                else
                {
                    StaticHelpers.SendCustomMessage(objectsToCallOnOpen[i].receiver, objectsToCallOnOpen[i].method, gameObject);
                }
            }           
        }
    }

    private System.Collections.IEnumerator delayedSendMessage(EventReceiverData data)
    {
        float startTime = Time.realtimeSinceStartup;
        while(Time.realtimeSinceStartup - startTime < data.delay)
        {
            yield return null;
        }

        StaticHelpers.SendCustomMessage(data.receiver, data.method, gameObject);
    }

    public bool IsOpen
    {
        get
        {
            return isOpen;
        }
    }

    /// <summary>
    /// With removePrevious the list is replaced by an empty one, so tc becomes the only listener.
    /// Otherwise tc is appended, and the same tower can be added more than once.
    /// </summary>
    public void setTurret(TowerController tc, bool removePrevious)
    {
        if (removePrevious)
        {
            turretsToNotify = null;
            turretsToNotify = new List<TowerController>();
        }
        turretsToNotify.Add(tc);
    }

    /// <summary>
    /// play or stop lift sound.
    /// use object's inspector for this
    /// </summary>
    public void toggleLiftSound()
    {
        // With no liftAudioSource the call returns before isLiftPlaying flips, so the flag keeps
        // its old value.
        if(liftAudioSource == null)
        {
            return;
        }

        if (isLiftPlaying)
        {
            SoundManager.StopSFXObject(liftAudioSource);
        }
        else
        {  
            SoundPlayer.playCustomSoundLoop(liftSoundLoop, liftAudioSource);
        }

        // Flips on every call that reaches here, so it follows the loop started or stopped above.
        isLiftPlaying = !isLiftPlaying;
    }

    public void playHatchOpenSound()
    {
        // The hatch sounds play only in their own direction: the opening sound while moving up and
        // the closing sound while moving down.
        if (isMovingUp)
        {
            SoundPlayer.playCustomSound(hatchOpeningSound, _transform.position);
        }
    }

    public void playHatchCloseSound()
    {
        if (!isMovingUp)
        {
            SoundPlayer.playCustomSound(hatchClosedSound, _transform.position);
        }
    }

    #region properties

    public bool WillingToHide
    {
        get
        {
            return willingToHide;
        }
        set
        {
            willingToHide = value;
        }
    }

    public bool WillingToOpen
    {
        get
        {
            return willingToOpen;
        }
        set
        {
            willingToOpen = value;
        }
    }

    #endregion properties
}
