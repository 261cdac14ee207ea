using UnityEngine;

/// <summary>
/// Holds no behaviour; Start and Update are both empty.
/// </summary>
public class QualityControllerBase : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
