/*
 * Sets the EasyJoystick zone radius, touch size and offset from the screen diagonal in inches.
 * Screens above the tablet threshold get the tablet values, screens below the small-phone
 * threshold get the small-phone values, and screens in between keep the joystick's own settings.
 */
using UnityEngine;

public class JoyStickScale : MonoBehaviour {
	
	
	
	public double TabletInchSizeThreshold = 8;
	public float TabletAreaRadius = 100;
	public float TabletTouchRadius = 90;
	public Vector2 TabletOffset;
	
	public double SmallPhoneInchSizeThreshold = 4.6;
	public float SmallPhoneAreaRadius = 140;
	public float SmallPhoneTouchRadius = 115;
	public Vector2 SmallPhoneOffset;
	
	private EasyJoystick joystick;
	
	void Awake() {
		joystick = GetComponent<EasyJoystick>();
	}

	void Start() {
        float width = Screen.width / Screen.dpi;
        float height = Screen.height / Screen.dpi;
        // For 1920x1080 at 400 dpi, the screen is 4.8 by 2.7 in, so the diagonal is about 5.51 in.
        // That lies between 4.6 and 8, so nothing is changed.
        double diag = Mathf.Sqrt(Mathf.Pow(width, 2) + Mathf.Pow(height, 2));

        // A zero offset is treated as unset and replaced with a default, so an offset of exactly
        // (0, 0) cannot be chosen.
        if (TabletOffset.sqrMagnitude == 0) {
            TabletOffset = new Vector2(-70, 70);
        }
        if (SmallPhoneOffset.sqrMagnitude == 0) {
            SmallPhoneOffset = new Vector2(-115, 120);
        }
		if(diag>TabletInchSizeThreshold) {
			joystick.ZoneRadius = TabletAreaRadius;
			joystick.TouchSize = TabletTouchRadius;
			joystick.JoystickPositionOffset = TabletOffset;
		} else if(diag<SmallPhoneInchSizeThreshold) {
			joystick.ZoneRadius = SmallPhoneAreaRadius;
			joystick.TouchSize = SmallPhoneTouchRadius;
			joystick.JoystickPositionOffset = SmallPhoneOffset;
		}
	}
}
