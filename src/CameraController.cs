using UnityEngine;

// camera controller class
// define which camera is active and call the proper functions in the camera script
// also manage cinematic camera
public class CameraController : MonoBehaviour
{
    // 3rd person camera
    public MoveCamera3rdPerson camera3Person;
    // 1st person camera
    public MoveCamera1stPerson camera1Person;
    // cinematic camera
    public MoveCameraCinematic cameraCinematic;

    // first person camera activated
    public bool camera1pActive = false;

    // cinematic camera activated
    public bool cameraCinematicActive = false;

    // third person camera activated, default!
    public bool camera3pActive = true;

    /// <summary>
    /// Flags for cameras that are not assigned are cleared so later calls skip them.
    /// </summary>
    void Start()
    {
        if (camera3Person == null)
        {
            camera3pActive = false;
        }
        if (camera1Person == null)
        {
            camera1pActive = false;
        }
        if (cameraCinematic == null)
        {
            cameraCinematicActive = false;
        }
    }

    // process rotation of the camera
    public void rotate(Vector2 moveValue)
    {
        // according to which camera control, we call the proper function
        if (camera3pActive)
        {
            camera3Person.rotate(moveValue);
        }
        else if (camera1pActive)
        {
            camera1Person.rotate(moveValue);
        }
    }

    // end rotation, fixing the camera in a good position
    public void endRotation(Vector2 moveValue)
    {
        // calling camera's endRotation and clearDeltaPositions functions
        if (camera3pActive)
        {
            camera3Person.endRotation(moveValue);
            camera3Person.clearDeltaPositions();
        }
        else if (camera1pActive)
        {
            camera1Person.endRotation(moveValue);
            camera1Person.clearDeltaPositions();
        }
    }

    // set the height of the camera (mainly for 3rd person camera), used to avoid view blocking object behind the camera
    public void setLookHeight(float height)
    {
        if (camera3Person != null)
        {
            Vector3 tempVector = camera3Person.lookAtPoint.localPosition;
            tempVector.y = height;
            camera3Person.lookAtPoint.localPosition = tempVector;
        }
    }

    // set 3rd person camera distance
    public void setCamera3pDistace(float distance)
    {
        if (camera3Person != null)
        {
            camera3Person.constantDistance = distance;
        }
    }

    // set the player transform to the first person camera component
    public void setPlayerTransform(Transform tf)
    {
        if (camera1Person)
        {
            camera1Person.setPlayerTransform(tf);
        }
    }

    // toggling the 3rd or 1rd person camera
    public void toggleActiveCamera(bool is3personActive)
    {
        // Both flags are cleared first so exactly one stays set after the toggle.
        camera1pActive = false;
        camera3pActive = false;

        if (is3personActive)
        {
            if (camera3Person != null)
            {
                camera3Person.enabled = true;
                camera3Person.toggleActive(true);

                if (camera1Person != null)
                {
                    camera1Person.toggleActive(false);
                    camera1Person.enabled = false;
                }
            }
            // The flag is set even if camera3Person is null, which makes later calls on it throw.
            camera3pActive = true;
        }
        else
        {
            if (camera1Person != null)
            {
                camera1Person.enabled = true;
                camera1Person.toggleActive(true);

                if (camera3Person != null)
                {
                    camera3Person.toggleActive(false);
                    camera3Person.enabled = false;
                }
            }
            camera1pActive = true;
        }
    }

    // toggle the cinematic camera
    public void toggleCinematic(bool isCinematicActive, bool correctposition)
    {
        // Defaults to this transform when no active camera is available to copy from.
        Transform cameratf = transform;
        if (isCinematicActive)
        {

            if (camera3pActive)
            {
                if (camera3Person != null)
                {
                    camera3Person.toggleActive(false);
                    cameratf = camera3Person.camTransform;
                }
            }
            else
            {
                if (camera1Person != null)
                {
                    cameratf = camera1Person.camTransform;
                    camera1Person.toggleActive(false);
                }
            }

            if (cameraCinematic != null)
            {
                cameraCinematic.activate();
            }
                        
            // positionCinematicCamera runs even if cameraCinematic is null, so correctposition
            // requires it to be assigned.
            if (correctposition)
            {
                cameraCinematic.positionCinematicCamera(cameratf.position, cameratf.rotation);
            }

            cameraCinematicActive = true;
        }

        else
        {

            // Turning cinematic off restores whichever camera flag is still set.
            if (camera3pActive)
            {
                if (camera3Person != null)
                {
                    camera3Person.toggleActive(true);                    
                }
            }
            else
            {
                if (camera1Person != null)
                {
                    camera1Person.toggleActive(true);
                }
            }
            if (cameraCinematic != null)
            {
                cameraCinematic.desactivateAndEndFollow();
            }
            cameraCinematicActive = false;

            }
    }

    // set cinematic target
    public void setCinematicTarget(Transform target)
    {
        if (cameraCinematic != null)
        {
            cameraCinematic.startFollow(target);
        }
    }

    // set the object the 3rd person camera follows and rotates around
    public void setTarget(Transform tf)
    {
        if (camera3Person != null)
        {
            camera3Person.rotateAroundTransform = tf;
            camera3Person.followingCameraPoint.target = tf;
        }
    }

    // get the camera transform to pass a relative to the camera direction
    // used by movement to know how to walk
    public Quaternion getCameraRotation()
    {
        if (camera3pActive)
        {
            return camera3Person.camTransform.rotation;
        }

        if (camera1pActive)
        {
            return camera1Person.camTransform.rotation;
        }
        // Identity is returned when neither camera is active, so movement then uses world axes.
        return Quaternion.identity;
    }

    public Transform getActiveCameraTransform()
    {
        if ( camera3pActive )
        {
            return camera3Person.camTransform;
        }

        // Falls back to this transform for the 1st person and cinematic cases.
        return transform;
    }

    // test if camera wants to rotation the character or not
    public bool getShouldRotatePlayer(out Vector3 rotationVector)
    {
        // The player is turned instead of the camera only in 1st person mode with that option on.
        if (camera1pActive && camera1Person.rotatePlayerHorizontalyInsteadOfCamera)
        {
            rotationVector = camera1Person.RotationVector;

            return true;
        }
        else
        {
            rotationVector = Vector3.zero;
            return false;
        }
    }

    // test if camera wants to rotate the character
    public bool getShouldRotatePlayer()
    {
        if (camera1pActive && camera1Person.rotatePlayerHorizontalyInsteadOfCamera)
        {
            return true;
        }

        return false;
    }
}
