/*
 * At Start, passes this GameObject's camera to QualityController for distance setup.
 */
using UnityEngine;

public class CameraCullingQuality : MonoBehaviour {

	void Start () {
		QualityController.Instance.setUpCameraDistances(camera);
	}
}
