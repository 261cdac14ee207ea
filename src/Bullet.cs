using UnityEngine;

public class Bullet : MonoBehaviour {
	
	float startTime;
	
	// Use this for initialization
	void Start () {
		// Real time since startup, so the lifetime ignores Time.timeScale.
		startTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Moves 0.8 units per second along local forward, at most about 1.6 units. A paused bullet
		// still dies after two real seconds.
		if (Time.realtimeSinceStartup - startTime < 2){
			transform.Translate(new Vector3(0, 0, 1) * 0.8f * Time.deltaTime);
		} else {
			Destroy(gameObject);
		}
		
	}
}
