/*
 * Subscribes to EasyTouch events while enabled and passes them on to the touch bindings, dropping
 * touches that start in reserved screen areas. Touch and swipe starts that pass the check are
 * stored in a gesture list. Later down, move and end events are passed on only when a stored
 * gesture has the same start position, and end events remove it. Which events are wired depends on
 * the enable flags at subscribe time. The reserved corner sizes are fractions of the screen,
 * turned into pixels once in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchInputReceiver : MonoBehaviour
{
	public TouchBindings touchBindings;

    EasyTouch easyTouch;
    List<Gesture> gestures;

    /// <summary>
    /// When false, every touch, tap and swipe start is accepted without the reserved-area test.
    /// </summary>
    public bool checkReservedAreas = true;
    public bool simpleTouchEnabled=true;
    public bool singleTapEnabled=true;
    public bool doubleTapEnabled=true;
    public bool swipeEnabled=false;
    public bool swipeWithFirstFingerOnly = false;
    public bool isSwipeAroundJoystickLimited = true;
    public bool isSwipeAroundRightSideLimited = false;
    /// <summary>
    /// Pixel sizes of the lower-left and lower-right no-swipe corners, set once in Awake from the
    /// fractional limits below.
    /// </summary>
    private float horizontalLimitPixels;
    private float verticalLimitPixels;
    private float horizontalLimitPixelsRight;
    private float verticalLimitPixelsRight;

    /// <summary>
    /// Fractions of screen width and height. On a 1000x800 screen, 0.36 and 0.54 give a lower-left
    /// corner of 360 by 432 pixels.
    /// </summary>
    public float horizontalSwipeLimit = 0.36f;
    public float verticalSwipeLimit = 0.54f;

    public float horizontalSwipeLimitRight = 0.36f;
    public float verticalSwipeLimitRight= 0.54f;

    void OnEnable()
    {
        SubscribeEvents();
    }

    void OnDisable()
    {
        UnsubscribeEvents();
    }

    void OnDestroy()
    {
        UnsubscribeEvents();
    }

    /// <summary>
    /// Checks the same flags as SubscribeEvents, so the handlers removed match those added only
    /// while the flags keep their values.
    /// </summary>
    void UnsubscribeEvents()
    {
        if (swipeEnabled)
        {
            EasyTouch.On_SwipeStart -= On_SwipeStart;
            EasyTouch.On_Swipe -= On_Swipe;
            EasyTouch.On_SwipeEnd -= On_SwipeEnd;
        }
        if (simpleTouchEnabled)
        {
            EasyTouch.On_TouchStart -= On_TouchStart;
            EasyTouch.On_TouchDown -= On_TouchDown;
            EasyTouch.On_TouchUp -= On_TouchUp;
        }
        if (singleTapEnabled)
        {
            EasyTouch.On_SimpleTap -= On_SimpleTap;
        }
        if (doubleTapEnabled)
        {
            EasyTouch.On_DoubleTap -= On_DoubleTap;
        }
    }


    void SubscribeEvents()
    {
        if (swipeEnabled)
        {
            EasyTouch.On_SwipeStart += On_SwipeStart;
            EasyTouch.On_Swipe += On_Swipe;
            EasyTouch.On_SwipeEnd += On_SwipeEnd;
        }
        if (simpleTouchEnabled)
        {
            EasyTouch.On_TouchStart += On_TouchStart;
            EasyTouch.On_TouchDown += On_TouchDown;
            EasyTouch.On_TouchUp += On_TouchUp;
        }
        if (singleTapEnabled)
        {
            EasyTouch.On_SimpleTap += On_SimpleTap;
        }
        if (doubleTapEnabled)
        {
            EasyTouch.On_DoubleTap += On_DoubleTap;
        }
    }

    void Awake()
    {
        verticalLimitPixels = Screen.height * verticalSwipeLimit;
        horizontalLimitPixels = Screen.width * horizontalSwipeLimit;

        verticalLimitPixelsRight = Screen.height * verticalSwipeLimitRight;
        horizontalLimitPixelsRight = Screen.width * horizontalSwipeLimitRight;

        // Finds the scene object named EasyTouch; IsTouchReservedArea reads its reserved-area
        // lists.
        easyTouch = GameObject.Find("EasyTouch").GetComponent<EasyTouch>();
        gestures = new List<Gesture>();
    }

    /// <summary>
    /// Only touches that start outside reserved areas are recorded, and only recorded touches let
    /// later down and up events through.
    /// </summary>
    void On_TouchStart(Gesture gesture)
	{
        if (!checkReservedAreas || ! IsTouchReservedArea(gesture.position))
        {
		    gestures.Add(gesture);
		    touchBindings.touchDown(gesture);
        }
	}
	
	void On_TouchDown(Gesture gesture)
	{
		if (ifGestureExists (gesture)){
            touchBindings.touchStay(gesture);
        }
	}
	
	/// <summary>
	/// The release is passed on before the gesture is removed from the list.
	/// </summary>
	void On_TouchUp(Gesture gesture)
	{
		if (ifGestureExists (gesture)){
            touchBindings.touchUp(gesture);
            gestures.Remove(gesture);
        }
	}
	
	/// <summary>
	/// Taps are not recorded; each one is checked only at its own position.
	/// </summary>
	void On_SimpleTap(Gesture gesture)
	{
        if (!checkReservedAreas || !IsTouchReservedArea(gesture.position))
        {
            touchBindings.singleTap(gesture);
        }
	}

	void On_DoubleTap(Gesture gesture)
	{
        if (!checkReservedAreas || !IsTouchReservedArea(gesture.position))
        {
            touchBindings.doubleTap(gesture);
        }
	}
	
	void On_SwipeStart(Gesture gesture)
	{
		// With swipeWithFirstFingerOnly set, swipes from any finger other than index 0 are
		// ignored.
		if (!swipeWithFirstFingerOnly || gesture.fingerIndex == 0)
		{

            if (!checkReservedAreas || !IsTouchReservedArea(gesture.position))
            {
                gestures.Add(gesture);
			    touchBindings.swipeDown(gesture);
            }
		}
	}
	
	void On_Swipe(Gesture gesture)
	{
		if (ifGestureExists (gesture)){
            touchBindings.swipeStay(gesture);
        }
	}
	
	void On_SwipeEnd(Gesture gesture)
	{
		if (ifGestureExists (gesture)){
            touchBindings.swipeUp(gesture);
            gestures.Remove(gesture);
        }
	}
	
	/// <summary>
	/// Joystick events go straight to the bindings, with no area check or gesture tracking.
	/// </summary>
	void On_JoystickMoveStart(MovingJoystick move)
	{
        touchBindings.joystickMoveStart(move);
	}

	void On_JoystickMove(MovingJoystick move)
	{
        touchBindings.joystickMoveStay(move);
	}
	
	void On_JoystickMoveEnd(MovingJoystick move)
	{
		touchBindings.joystickMoveEnd(move);
	}
	
	/// <summary>
	/// Matches on start position rather than on the object, so any stored gesture that began at the
	/// same point counts as the same touch.
	/// </summary>
	bool ifGestureExists(Gesture gesture)
	{
		if (gestures == null)
		{
			return false;
		}
		if (gestures.Count < 1)
		{
			return false;
		}
		foreach (Gesture g in gestures)
		{
			if (g.startPosition == gesture.startPosition)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Tests the point in order against the EasyTouch reserved areas, the lower-left and
	/// lower-right corners, the GUI areas and the virtual areas. It stops at the first hit.
	/// </summary>
	public bool IsTouchReservedArea( Vector2 touchPosition)
	{
        bool isReserved = false;

        int i = 0;
        Rect realRect = new Rect(0, 0, 0, 0);

        // looking at execption areas
        while (!isReserved && i < easyTouch.reservedAreas.Count)
        {
            isReserved = easyTouch.reservedAreas[i].Contains(touchPosition);

            i++;
        }

        i = 0;

        if (!isReserved && isSwipeAroundJoystickLimited)
        {
            // the lower left area of the screen is kept without swipe (useful for joystick)
            realRect = new Rect(0, 0, horizontalLimitPixels, verticalLimitPixels);
            print("touch : " + touchPosition + " rect : " + realRect);
            isReserved = realRect.Contains(touchPosition);
        }

        if (!isReserved && isSwipeAroundRightSideLimited)
        {
            // the lower right area of the screen is kept without swipe
            realRect = new Rect(Screen.width - horizontalLimitPixelsRight, 0, horizontalLimitPixelsRight, verticalLimitPixelsRight);
            print("touch : " + touchPosition + " rect : " + realRect);
            isReserved = realRect.Contains(touchPosition);
        }

        // looking at gui areas
        while (!isReserved && i < easyTouch.reservedGuiAreas.Count)
		{
            // The corner rects treat y 0 as the bottom, so GUI rects are flipped vertically. On an
            // 800-high screen, a 100-high rect at y 0 becomes one at y 700.
            realRect = new Rect(easyTouch.reservedGuiAreas[i].x, Screen.height - easyTouch.reservedGuiAreas[i].y - easyTouch.reservedGuiAreas[i].height, easyTouch.reservedGuiAreas[i].width, easyTouch.reservedGuiAreas[i].height);
            isReserved = realRect.Contains(touchPosition);
					
			i++;
		}

        i = 0;

        // looking at virtual areas
        while (!isReserved && i < easyTouch.reservedVirtualAreas.Count)
		{
            // Virtual rects are first converted to real screen pixels, then flipped vertically the
            // same way as the GUI areas.
            realRect = VirtualScreen.GetRealRect(easyTouch.reservedVirtualAreas[i]);
            realRect = new Rect(realRect.x, Screen.height - realRect.y - realRect.height, realRect.width, realRect.height);
            isReserved = realRect.Contains(touchPosition);
					
			i++;
		}

        return isReserved;
	}

}
