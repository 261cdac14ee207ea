/*
 * Setting play in the inspector runs the default legacy animation once, then clears the flag.
 */
using UnityEngine;

public class AnimationTest : MonoBehaviour {

    public bool play;

    void Update() {
        if (play) {
            play = false;
            animation.Play();
        }
    }
}
