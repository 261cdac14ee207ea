/*
 * Plays one of three configured sounds at the character's current position through
 * CharacterSounds.playCustomSound.
 */
using UnityEngine;

public class CharacterAnimationSounds : MonoBehaviour {

    public SoundSerialized scratchSound;
    public SoundSerialized scratchShortSound;
    public SoundSerialized crySound;

    private Transform transform_;

    /// <summary>
    /// The transform is cached here, so the play methods must not be called before Start has run.
    /// </summary>
    void Start() {
        transform_ = transform;
    }

    public void playCrySound() {
        CharacterSounds.playCustomSound(crySound, transform_.position);
    }
    
    public void playScratchShortSound()
    {
        CharacterSounds.playCustomSound(scratchShortSound, transform_.position);
    }

    public void playScratchSound()
    {
        CharacterSounds.playCustomSound(scratchSound, transform_.position);
    }

}
