/*
 * Raises this object at a fixed 0.35 units per second from the startLevel position up to the
 * endLevel height each time changePlasmaLevel is called, then stops.
 */
using UnityEngine;

public class PlasmaLevel : MonoBehaviour {

    private const float speed = 0.35f;

    private Transform _transform;

    public Transform startLevel, endLevel;

    private bool changeLevel = false;

	// Use this for initialization
	void Start () {
        _transform = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {

        if (changeLevel) {

            // A frame that moves past the target height is pulled back to exactly that height on
            // the next frame, and the rise stops.
            if (_transform.position.y >= (endLevel.transform.position.y))
            {
                changeLevel = false;
                _transform.position = new Vector3(_transform.position.x
                    , endLevel.transform.position.y
                    , _transform.position.z);
            }
            else {
                _transform.Translate(0f, PlasmaLevel.speed * Time.deltaTime, 0f);
            }    
        }
	
	}

    public void changePlasmaLevel() {
        changeLevel = true;
        _transform.position = startLevel.position;
    }
}
