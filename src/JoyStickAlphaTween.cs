/*
 * Fades an EasyJoystick's area and touch alpha between 0 and 1 over fadeDuration unscaled seconds,
 * so fades keep running while time is paused. Fading out disables the joystick at the end, and
 * fading in enables it before the first frame.
 */
using UnityEngine;
using System.Collections;

public class JoyStickAlphaTween : MonoBehaviour {
	
	public float fadeDuration = 1;
	
	/// <summary>
	/// Starts as the opposite of visibleOnStart, so the first fade toward the current state is
	/// ignored.
	/// </summary>
	private bool fadeOut = true;
	private float fadeValue;
	private float currentTime;
	private float fromValue;
	private float toValue = 1;
	
	private bool fadeAnimation;
	private EasyJoystick joystick;
	
	public bool visibleOnStart;
	
	void Awake() {
		joystick = GetComponent<EasyJoystick>();
		if(!visibleOnStart) {
			joystick.areaColor.a = fromValue;
			joystick.touchColor.a = fromValue;
			joystick.enabled=visibleOnStart;
		}
		fadeOut=!visibleOnStart;
	}
	
	IEnumerator fadeAnimationCoroutine() {
		while(fadeAnimation) {
			fadeValue = Mathf.Lerp(fromValue,toValue,currentTime);
			joystick.areaColor.a = fadeValue;
			joystick.touchColor.a = fadeValue;
			// Each frame adds frame time divided by fadeDuration; with a 1 s duration at 60 fps,
			// that is about 0.0167 per frame.
			currentTime+= Time.unscaledDeltaTime/fadeDuration;
			if(currentTime>=1) {
				fadeAnimation=false;
				joystick.JoystickTouch = Vector2.zero;
				if(fadeOut) {
					joystick.enabled = false;
					joystick.areaColor.a = 0;
					joystick.touchColor.a = 0;
				} else {
					joystick.areaColor.a = 1;
					joystick.touchColor.a = 1;
				}
				yield return null;
			}
			yield return null;
		}
	}
	
	public void fade(bool fadeOut) {
		// A request for the direction already set returns at once, without restarting the fade.
		if(this.fadeOut == fadeOut) {
			return;
		}
		currentTime=0;
		fadeAnimation=true;
		this.fadeOut=fadeOut;
		joystick.JoystickTouch = Vector2.zero;
		if(fadeOut) {
			fromValue = 1;
			toValue = 0;
		} else {
			joystick.enabled=true;
			fromValue=0;
			toValue=1;
		}
		// Stopping first keeps a single fade coroutine writing the alpha.
		StopCoroutine("fadeAnimationCoroutine");
		StartCoroutine("fadeAnimationCoroutine");
	}
}
