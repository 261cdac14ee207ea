// Stand-in for the EasyTouch asset: static gesture events that the host raises, reserved screen areas, a joystick
// that sends its move messages to a receiver object, buttons, and the virtual-screen conversion. No touch device.
using System.Collections.Generic;
using UnityEngine;

public class Gesture {
	public int fingerIndex;
	public Vector2 position;
	public Vector2 startPosition;
	public Vector2 deltaPosition;
}

public class EasyTouch : MonoBehaviour {
	public delegate void GestureHandler(Gesture gesture);
	public static event GestureHandler On_TouchStart, On_TouchDown, On_TouchUp, On_SimpleTap, On_DoubleTap, On_SwipeStart, On_Swipe, On_SwipeEnd;
	/// <summary>Screen areas (pixels, bottom-left origin) where touches belong to the GUI.</summary>
	public List<Rect> reservedAreas = new List<Rect>();
	/// <summary>Areas in GUI coordinates (top-left origin).</summary>
	public List<Rect> reservedGuiAreas = new List<Rect>();
	/// <summary>Areas in the virtual screen's coordinates.</summary>
	public List<Rect> reservedVirtualAreas = new List<Rect>();

	static void Raise(GestureHandler handler, Gesture g) { if (handler != null) handler(g); }
	public static void RaiseTouchStart(Gesture g) { Raise(On_TouchStart, g); }
	public static void RaiseTouchDown(Gesture g) { Raise(On_TouchDown, g); }
	public static void RaiseTouchUp(Gesture g) { Raise(On_TouchUp, g); }
	public static void RaiseSimpleTap(Gesture g) { Raise(On_SimpleTap, g); }
	public static void RaiseDoubleTap(Gesture g) { Raise(On_DoubleTap, g); }
	public static void RaiseSwipeStart(Gesture g) { Raise(On_SwipeStart, g); }
	public static void RaiseSwipe(Gesture g) { Raise(On_Swipe, g); }
	public static void RaiseSwipeEnd(Gesture g) { Raise(On_SwipeEnd, g); }
}

public class MovingJoystick {
	public Vector2 joystickValue;
}

/// <summary>On_Manual moves the stick; the move messages go to receiverGameObject, On_JoystickMove each frame while
/// the stick is off centre.</summary>
public class EasyJoystick : MonoBehaviour {
	public Color areaColor = Color.white;
	public Color touchColor = Color.white;
	public Vector2 JoystickPositionOffset;
	public float ZoneRadius = 100f;
	public float TouchSize = 30f;
	public bool visible = true;
	public GameObject receiverGameObject;
	Vector2 touch;
	bool moving;

	public Vector2 JoystickTouch { get { return touch; } set { touch = value; } }

	public void On_Manual(Vector2 movement) {
		if (!enabled) return;
		touch = movement;
		bool now = movement != Vector2.zero;
		if (now && !moving) Send("On_JoystickMoveStart");
		if (!now && moving) Send("On_JoystickMoveEnd");
		moving = now;
	}
	void Update() {
		if (moving) Send("On_JoystickMove");
	}
	void Send(string message) {
		if (receiverGameObject != null) receiverGameObject.SendMessage(message, new MovingJoystick { joystickValue = touch }, SendMessageOptions.DontRequireReceiver);
	}
}

public class EasyButton : MonoBehaviour {
	public delegate void ButtonUpHandler(string buttonName);
	public static event ButtonUpHandler On_ButtonUp;
	public static void RaiseButtonUp(string buttonName) { if (On_ButtonUp != null) On_ButtonUp(buttonName); }
}

/// <summary>Rects in a virtual resolution, scaled to the real screen.</summary>
public static class VirtualScreen {
	public static float width = 1024f;
	public static float height = 768f;
	public static Rect GetRealRect(Rect rect) {
		float sx = Screen.width / width, sy = Screen.height / height;
		return new Rect(rect.x * sx, rect.y * sy, rect.width * sx, rect.height * sy);
	}
}
