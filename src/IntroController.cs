using UnityEngine;

/// <summary>
/// A level's intro: plays its clip in time at the normal rate, as a cinematic, then hands over as the level's
/// start does without one (HUD, radar, joystick, objectives). Instance is null when the scene has no intro or
/// the intro is over.
/// </summary>
public class IntroController : MonoBehaviour {
	private static IntroController instance;

	public static IntroController Instance {
		get { return instance; }
	}

	public string introAnimationName = "intro";

	private GameflowController gameflowController;

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		if(instance == this) {
			instance = null;
		}
	}

	public void playIntroAnimation(GameflowController gfc) {
		gameflowController = gfc;
		TimeController.Instance.cinematicMode(1f);
		float length = 0f;
		if(animation != null && animation[introAnimationName] != null) {
			animation.Play(introAnimationName);
			length = animation[introAnimationName].length;
		}
		Invoke("introFinished", length);
	}

	void introFinished() {
		instance = null;
		TimeController.Instance.gameMode();
		GuiController.Instance.GuiReceiver.showHUD(false, true, true, true, false, true);
		GuiController.Instance.GuiReceiver.showRadar();
		GuiController.Instance.showJoystick();
		gameflowController.showLevelRequirements();
	}
}
