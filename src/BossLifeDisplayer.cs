/*
 * Drives the boss health display. updateLife writes its value straight into the progress bar, the
 * bar's panel is shown or hidden through a PanelAnimationInfo on the same object, and a shield
 * object is toggled separately.
 */
using UnityEngine;

public class BossLifeDisplayer : MonoBehaviour {

    public UIProgressBar progressBar;

    private PanelAnimationInfo animationPanel;

    public GameObject shieldObject;

    void Start() {
        animationPanel = GetComponent<PanelAnimationInfo>();
    }

    public void updateLife(float life) {
        progressBar.value = life;
    }

    public void showProgessBar() {
        animationPanel.Animate(true, false);
        GuiController.Instance.hideTimerButton();
    }

	public void hideProgressBar() {
		animationPanel.Animate(false, false);
	}

    public void showShield() {
        NGUITools.SetActive(shieldObject, true);
    }

    public void hideShield() {
        NGUITools.SetActive(shieldObject, false);
    }

}
