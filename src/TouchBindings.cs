/*
 * Turns touch gestures, virtual joystick moves and on-screen button presses into calls on the
 * input controller. It also tells a single jump press from a double jump by timing, and guards
 * level restarts with a flag.
 */
using UnityEngine;

public class TouchBindings : MonoBehaviour
{
    bool restartRequested=false;
	public InputController inputController;

    public float doubleJumpTime = 0.3f;
    /// <summary>
    /// Starts far in the past so the first press can never count as the second half of a double
    /// jump.
    /// </summary>
    float lastJumpTime = -50;

	public void touchDown ( Gesture gesture)
	{
	}
	
	public void touchStay ( Gesture gesture)
	{
        inputController.processSwipe(gesture.deltaPosition);
	}
	
	public void touchUp ( Gesture gesture)
	{
        inputController.endSwipeWithValue(gesture.deltaPosition);
	}
	
	public void swipeDown (Gesture gesture)
	{
        inputController.processSwipe(gesture.deltaPosition);
	}

    /// <summary>
    /// A press within doubleJumpTime of the last single jump becomes a double jump, and
    /// lastJumpTime is then pushed back so the next press starts over. Example with 0.3: presses at
    /// 10.0, 10.2 and 10.4 give jump, double jump, jump.
    /// </summary>
    public void buttonJumpDown()
    {
        if (Time.time < lastJumpTime + doubleJumpTime)
        {
            inputController.doubleJump();
            lastJumpTime = -50;
        }
        else
        {
            inputController.jump();
            lastJumpTime = Time.time;
        }
    }
	
	public void swipeStay (Gesture gesture)
	{
        inputController.processSwipe(gesture.deltaPosition);
	}
	
	public void swipeUp (Gesture gesture)
	{
        inputController.endSwipeWithValue(gesture.deltaPosition);
	}
	
	public void singleTap ( Gesture gesture)
	{
        inputController.jump();
	}
	
	public void doubleTap ( Gesture gesture)
	{
        inputController.doubleJump();
	}
	
	public void joystickMoveStart(MovingJoystick move)
	{
	}
	public void joystickMoveStay(MovingJoystick move)
	{
        inputController.move(move.joystickValue);
	}
	public void joystickMoveEnd(MovingJoystick move)
	{
        inputController.endMove(move.joystickValue);
	}

    public void shoot()
    {
        inputController.attack();
    }

    public void shootReleased()
    {
        inputController.attackEnded();
    }

    public void pickUp()
    {
        inputController.pickUp();
    }

    /// <summary>
    /// Only the first call reloads the current level; later calls just leave the flag set.
    /// </summary>
    public void restart()
    {
        if (!restartRequested)
        {
            Application.LoadLevel(Application.loadedLevelName);
        }
        restartRequested = true;
    }
}
