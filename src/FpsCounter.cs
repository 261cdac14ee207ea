/*
 * Counts frames per real-time second and draws the count in the top-left corner; F1 shows or hides
 * the label.
 */
using UnityEngine;

public class FpsCounter : MonoBehaviour {

    private int frame;

    private double frameStartTime;

    private float fps;

    private bool bShow;

    void Start() {
        frameStartTime = Time.realtimeSinceStartup;
        bShow = true;
    }

    void Update() {
        frame++;

        // realtimeSinceStartup ignores timeScale. After just over a second, for example 58 frames,
        // fps becomes 58 and counting starts again.
        if (Time.realtimeSinceStartup - frameStartTime > 1f) {
            fps = frame;
            frame = 0;
            frameStartTime = Time.realtimeSinceStartup;
        }

        if (Input.GetKeyDown(KeyCode.F1)) {

            if (bShow) {
                bShow = false;
            }
            else {
                bShow = true;
            }
        }
    }

    void OnGUI() {
        if (bShow) {
            GUI.Label(new Rect(0f, 0f, 200f, 20f), "FPS : " + fps.ToString("f2"));
        }
    }
}
