/*
 * Plays GUI and announcer clips through NGUITools.PlaySound, but only while the sound preference
 * is on. Instance only finds an existing object named "UnpitchedSoundPlayer" with this component,
 * so it returns null when there is none. The nine kill announcements share one 0.25-second
 * cooldown and play at half volume. List-based types pick a random clip and avoid repeating the
 * previous one where possible.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UnpitchedSoundPlayer : MonoBehaviour {
    private static UnpitchedSoundPlayer instance;
    private float lastTimeSoundPlayed;

    public List<AudioClip> levelCompletedSounds;
    public List<AudioClip> afterKillEncouragementSounds;
    public bool empty;

    public AudioClip headshot;
    public AudioClip doubleKill;
    public AudioClip tripleKill;
    public AudioClip firstBlood;
    public AudioClip lockAndLoad;
    public AudioClip multiKill;
    public AudioClip killingSpree;
    public AudioClip megaKill;
    public AudioClip ultraKill;
    public AudioClip massacre;

    public AudioClip gui_metal_click;
    public AudioClip gui_metal_for;
    public AudioClip gui_metal_whoosh;
    public AudioClip gui_single_click;
    public AudioClip gui_click;
    public AudioClip gui_panel;
    public AudioClip gui_panel_2;
    public AudioClip gui_pickup_metal;
    public AudioClip gui_selection;

    public enum SoundTypes { multiKill, megaKill, massacre, ultraKill, killingSpree , headshot, doubleKill, tripleKill, firstBlood, lockAndLoad, 
        levelCompleted, afterKillEncouragement,
        guiMetalClick, guiMetalFor, guiMetalWhoosh, guiSingleClick, guiClick, guiPanel, guiPanel2, guiPickupMetal, guiSelection
    }

    /// <summary>
    /// One cooldown shared by all nine kill announcements. A headshot at t = 10.0 blocks a
    /// doubleKill at t = 10.2, which is dropped, not queued.
    /// </summary>
    private const float MIN_TIME_BETWEEN_SOUNDS = 0.25f;

    public static UnpitchedSoundPlayer Instance {
        get {
            if (instance == null) {
                GameObject instanceGO = GameObject.Find("UnpitchedSoundPlayer");
                if (instanceGO != null) {
                    UnpitchedSoundPlayer scriptInstance = instanceGO.GetComponent<UnpitchedSoundPlayer>();
                    if (scriptInstance != null) {
                        instance = scriptInstance;
                    }
                }
            }           
   
            return instance;
        }
    }
    
    /// <summary>
    /// Volume is scaled per type. For example, guiMetalFor at the default 1 plays at 0.5. Pitch is
    /// passed through unchanged. A clip field left unassigned gives null, and nothing plays.
    /// </summary>
    public void playSound(SoundTypes soundType, float volume = 1, float pitch = 1) {
        if (PrefsKeysMain.getSoundOn()) {
            AudioClip clipToPlay = null;

            if (soundType == SoundTypes.headshot) {
                // lastTimeSoundPlayed starts at 0, so an announcement in the first 0.25 s after
                // launch is dropped. Only these nine types read or reset the cooldown.
                if (Time.realtimeSinceStartup - lastTimeSoundPlayed >= MIN_TIME_BETWEEN_SOUNDS) {
                    lastTimeSoundPlayed = Time.realtimeSinceStartup;
                    volume *= 0.5f;
                    clipToPlay = headshot;
                }
                
            } else if (soundType == SoundTypes.doubleKill) {
                if (Time.realtimeSinceStartup - lastTimeSoundPlayed >= MIN_TIME_BETWEEN_SOUNDS) {
                    lastTimeSoundPlayed = Time.realtimeSinceStartup;
                    volume *= 0.5f;
                    clipToPlay = doubleKill;
                }                
            } else if (soundType == SoundTypes.tripleKill) {
                if (Time.realtimeSinceStartup - lastTimeSoundPlayed >= MIN_TIME_BETWEEN_SOUNDS) {
                    lastTimeSoundPlayed = Time.realtimeSinceStartup;
                    volume *= 0.5f;
                    clipToPlay = tripleKill;
                }
            } else if (soundType == SoundTypes.firstBlood) {
                if (Time.realtimeSinceStartup - lastTimeSoundPlayed >= MIN_TIME_BETWEEN_SOUNDS) {
                    lastTimeSoundPlayed = Time.realtimeSinceStartup;
                    volume *= 0.5f;
                    clipToPlay = firstBlood;
                }
            } else if (soundType == SoundTypes.multiKill) {
                if (Time.realtimeSinceStartup - lastTimeSoundPlayed >= MIN_TIME_BETWEEN_SOUNDS) {
                    lastTimeSoundPlayed = Time.realtimeSinceStartup;
                    volume *= 0.5f;
                    clipToPlay = multiKill;
                }
            } else if (soundType == SoundTypes.megaKill) {
                if (Time.realtimeSinceStartup - lastTimeSoundPlayed >= MIN_TIME_BETWEEN_SOUNDS) {
                    lastTimeSoundPlayed = Time.realtimeSinceStartup;
                    volume *= 0.5f;
                    clipToPlay = megaKill;
                }
            } else if (soundType == SoundTypes.ultraKill) {
                if (Time.realtimeSinceStartup - lastTimeSoundPlayed >= MIN_TIME_BETWEEN_SOUNDS) {
                    lastTimeSoundPlayed = Time.realtimeSinceStartup;
                    volume *= 0.5f;
                    clipToPlay = ultraKill;
                }
            } else if (soundType == SoundTypes.killingSpree) {
                if (Time.realtimeSinceStartup - lastTimeSoundPlayed >= MIN_TIME_BETWEEN_SOUNDS) {
                    lastTimeSoundPlayed = Time.realtimeSinceStartup;
                    volume *= 0.5f;
                    clipToPlay = killingSpree;
                }
            } else if (soundType == SoundTypes.massacre) {
                if (Time.realtimeSinceStartup - lastTimeSoundPlayed >= MIN_TIME_BETWEEN_SOUNDS) {
                    lastTimeSoundPlayed = Time.realtimeSinceStartup;
                    volume *= 0.5f;
                    clipToPlay = massacre;
                }            
            } else if (soundType == SoundTypes.lockAndLoad) {
                clipToPlay = lockAndLoad;
            } else if (soundType == SoundTypes.levelCompleted) {
                // randomClip indexes the list, so levelCompletedSounds needs at least one clip.
                clipToPlay = randomClip(levelCompletedSounds, SoundTypes.levelCompleted);
            } else if (soundType == SoundTypes.afterKillEncouragement) {
                volume *= 0.5f;                
                clipToPlay = randomClip(afterKillEncouragementSounds, SoundTypes.afterKillEncouragement);
            } else if (soundType == SoundTypes.guiMetalClick) {
                clipToPlay = gui_metal_click;
            } else if (soundType == SoundTypes.guiMetalFor) {
                volume *= 0.5f;
                clipToPlay = gui_metal_for;
            } else if (soundType == SoundTypes.guiMetalWhoosh) {
                clipToPlay = gui_metal_whoosh;
            } else if (soundType == SoundTypes.guiSingleClick) {
                clipToPlay = gui_single_click;
            } else if (soundType == SoundTypes.guiClick) {
                clipToPlay = gui_click;
            } else if (soundType == SoundTypes.guiPanel) {
                clipToPlay = gui_panel;
            } else if (soundType == SoundTypes.guiPanel2) {
                clipToPlay = gui_panel_2;
            } else if (soundType == SoundTypes.guiPickupMetal) {
                clipToPlay = gui_pickup_metal;
            } else if (soundType == SoundTypes.guiSelection) {
                clipToPlay = gui_selection;
            }
           
            if (clipToPlay != null) {
                NGUITools.PlaySound(clipToPlay, volume, pitch);
            }
        }
    }

    /// <summary>
    /// Plays the given clip directly, with no cooldown or volume scaling.
    /// </summary>
    public void playSound(AudioClip clip, float volume = 1, float pitch = 1) {
        if (PrefsKeysMain.getSoundOn()) {
            NGUITools.PlaySound(clip, volume, pitch);
        }
    }
    
    /// <summary>
    /// Stores the last index played for each type, keyed by the SoundTypes name. It stays null
    /// until Start runs, so list-based sounds requested earlier throw.
    /// </summary>
    Dictionary<string, int> last_played_index;
    
    /// <summary>
    /// Random.Range gets int arguments, so the int overload returns 0 to Count - 1. If that matches
    /// the previous index and is not the last one, it moves up by one. With 3 clips and a previous
    /// index of 1, a draw of 1 becomes 2; a draw of 2 after a previous 2 stays 2.
    /// </summary>
    AudioClip randomClip(List<AudioClip>clipList, SoundTypes type) {
        float rnd = UnityEngine.Random.Range(0, clipList.Count);
        int rndInt = (int) Mathf.Round(rnd);
        if (rndInt > clipList.Count - 1) {
            rndInt = clipList.Count - 1;
        }
        
        if (last_played_index.ContainsKey(type.ToString())) {
            int prevPlayed = 999;
            
            last_played_index.TryGetValue(type.ToString(), out prevPlayed);
            if (rndInt == prevPlayed && rndInt < clipList.Count - 1) {
                rndInt++;
            }
        }
        
        // Remove followed by Add replaces the stored index for this type.
        if (last_played_index.ContainsKey(type.ToString())) {
            last_played_index.Remove(type.ToString());
        }
        last_played_index.Add(type.ToString(), rndInt);
        
        return clipList[rndInt];
    }

    /// <summary>
    /// Also shows a label whose text is looked up by localizing the chosen clip's asset name, so
    /// clip names must exist as localization keys.
    /// </summary>
    AudioClip randomClipWithLabel(List<AudioClip>clipList, SoundTypes type) {
        AudioClip randomClipToPlay = randomClip(clipList, type);
        GuiController.Instance.showLabel(Localization.Get(randomClipToPlay.name), 10, Color.white, 1, true, LabelController.LabelAnchors.Center, LabelController.LOW_PRIORITY, true, false, false, true);          
        
        return randomClipToPlay;
    }

    void Start() {
        last_played_index = new Dictionary<string, int>();
    }
}
