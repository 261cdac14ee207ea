/*
 * Each frame turns the object toward the main camera, rotating only about the vertical axis.
 */
using UnityEngine;

public class BillboardLaub : MonoBehaviour {

    private Transform mainCamTransform;

    private Transform cachedTransform;

    void Start() {
        mainCamTransform = Camera.main.transform;
        cachedTransform = transform;
    }

	void Update () {
        Vector3 diff = mainCamTransform.position - cachedTransform.position;
        // The target becomes the camera's x and z at the object's own y, which keeps the object
        // upright.
        diff.x = 0f;
        diff.z = 0f;
        cachedTransform.LookAt(mainCamTransform.position - diff);
	}

}
