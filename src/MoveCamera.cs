/*
 * Base for the swipe-driven cameras: holds yaw (rotationX) and pitch (rotationY) in degrees, turns
 * input deltas into degrees through screen- and preference-scaled sensitivities, can smooth deltas
 * over a rolling window, and clamps pitch. Subclasses smooth or take the raw delta, add delta
 * times sensitivity to the angles, call correctRotationBoundries before applying them and
 * keepRotationReadable after. Start must run before any smoothing, since it creates the delta
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveCamera : MonoBehaviour  {
	public bool sensitivityTimeDependant;
	public bool sensitivityScreenDependant = true;
	
	
	public float sensitivityX = 1.0f;
	public float sensitivityY = 1.0f;
	
	public float minimumY;
	public float maximumY = 30f;

	protected float rotationX;
    protected float rotationY;

    protected float prevRotationX;
    protected float prevRotationY;

    protected float startRotationX;
    protected float startRotationY;

    protected float targetRotationX;
    protected float targetRotationY;
	
	public Transform camTransform;
	public Camera actualCamera;
	
	public bool shouldSmoothRotation;
	protected List<Vector2> deltaPositions;
	public int maxPositions = 10;
	protected Vector2 avgDeltaPosition;

	public bool shouldProcessLastMove;
	
	private void Awake() {
		
	}
	
	protected void Start () {
		if (actualCamera == null) {
			actualCamera = gameObject.camera;
		}
		if (actualCamera == null) {
			actualCamera = gameObject.GetComponentInChildren<Camera>();
		}
		deltaPositions = new List<Vector2>();
		updateSensitivityFromPrefs();
	}
	
	public void updateSensitivityFromPrefs() {
		if (sensitivityScreenDependant) {
			// dpi is also used to do calculations, so it is clamped to avoid a division by 0

			if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor) {
				sensitivityX = 1.0f;
				sensitivityY = 1.0f;
				
				sensitivityX = 1.8f;
				sensitivityY = 1.8f;
			
			
				// Clamping dpi to 1..1000 keeps the inch sizes finite, e.g. a device reporting 0
				// dpi is treated as 1.
				float dpi = Screen.dpi;
				if (dpi > 1000f) {
					dpi = 1000f;
				} else if (dpi < 1) {
					dpi = 1f;
				}
				float width = Screen.width/(dpi); // x dimension, in inches
				float height = Screen.height/(dpi); // y dimension, in inches
	            float diag = Mathf.Sqrt(width * width + height * height); // The screen's diagonal size, in inches
				
				// Dividing by the physical size makes a swipe across the whole screen give about
				// the same rotation on any device; diagonals over 7.5 inches then get 10% more,
				// those under 5 inches 15% less.
				sensitivityX = sensitivityX / width;
				sensitivityY = sensitivityY / height;

				if (diag > 7.5f) {
					sensitivityX *= 1.1f;
					sensitivityY *= 1.1f;
				} else if (diag < 5f) {
					sensitivityX *= 0.85f;
					sensitivityY *= 0.85f;
				}
			}
			
			// The user preference, defaulting to 0.5, maps to a multiplier: 0.5 gives (0.2+0.5)*2
			// = 1.4, values above 0.89 snap to 1.0 giving 2.4, and above 0.99 to 1.2 giving 2.8.
			float coefSensitivity = PrefsKeysMain.getSensitivity(0.5f);
			
			if (coefSensitivity > 0.99f) {
				coefSensitivity = 1.2f;
			} else if (coefSensitivity > 0.89f) {
				coefSensitivity = 1.0f;
			}
			
			coefSensitivity = (0.2f + coefSensitivity) * 2f;
			
			sensitivityX *= coefSensitivity;
			sensitivityY *= coefSensitivity;
		}
	}
	
	public void toggleActive(bool isActive) {
		if (actualCamera) {
			actualCamera.enabled = isActive;
		}
		AudioListener cameraListener = camTransform.GetComponent<AudioListener>();
		if (cameraListener) {
			cameraListener.enabled = isActive;
		}
	}
	
	public void correctSensitivity() {
		// Makes the sensitivity the same for any screen resolution
		sensitivityX = (sensitivityX * 800) / Screen.width;
		sensitivityY = (sensitivityY * 480) / Screen.height;
	}
	
	/// <summary>
	/// Rolling mean of the last maxPositions deltas, damped while few samples exist so a swipe
	/// starts gently: one sample gives 0.35 of it, two give 0.56 of their mean, three 0.7.
	/// </summary>
	public void makeAverageDeltaPosition(Vector2 deltaPosition) {
		if (deltaPositions.Count >= maxPositions) {
			deltaPositions.RemoveAt(0);
		}
		deltaPositions.Add(deltaPosition);
		avgDeltaPosition = Vector2.zero;
		foreach (Vector2 t in deltaPositions) {
			avgDeltaPosition += t;
		}
		avgDeltaPosition = avgDeltaPosition/deltaPositions.Count;
		
		if (deltaPositions.Count < 4) {
			avgDeltaPosition *= 0.7f;
			if (deltaPositions.Count == 2) {
				avgDeltaPosition *= 0.8f;
			} else if (deltaPositions.Count == 1) {
				avgDeltaPosition *= 0.5f;
			}
		}
	}
	
	public void clearDeltaPositions() {
		avgDeltaPosition = Vector2.zero;
		deltaPositions.Clear();
	}
	
	public void correctRotationBoundries() {
		// A negative minimum means the allowed pitch wraps through 0 in the 0..360 form; e.g. min
		// -30, max 30 allows 330..360 and 0..30, and 100 is sent to the nearer edge, 30.
		if (minimumY < 0) {
			//if max is a positive number (360 is 0)
			if (maximumY > 0) {
				//if it's between this boundries
				if (rotationY < 360+minimumY && rotationY > maximumY) {
					//measure and compare the distance from both these points
					if ((360+minimumY-rotationY) > (rotationY-maximumY)) {
						//recalculate rotationY
						rotationY = maximumY;
					} else {
						//recalculate rotationY
						rotationY = 360+minimumY;
					}
				}
			} else {
				if (rotationY-360 < minimumY) {
					rotationY = minimumY+360;
				} else if (rotationY-360 > maximumY) {
					rotationY = maximumY+360;
				}
			}
		} else {
			if (rotationY < minimumY) {
				rotationY = minimumY;
			} else if (rotationY > maximumY) {
				rotationY = maximumY;
			}
		}
	}
	
	/// <summary>
	/// Wraps each angle by a single turn, e.g. 370 becomes 10 and -20 becomes 340; exactly 360
	/// stays 360.
	/// </summary>
	public void keepRotationReadable() {
		if (rotationX > 360) {
			rotationX -= 360;
		}
		if (rotationX < 0) {
			rotationX += 360;
		}
		if (rotationY > 360) {
			rotationY -= 360;
		}
		if (rotationY < 0) {
			rotationY += 360;
		}
	}
}
