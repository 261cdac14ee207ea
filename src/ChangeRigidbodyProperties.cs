/*
 * Sets the gravity and kinematic flags on each listed rigidbody and can push each one with a
 * single force.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeRigidbodyProperties : MonoBehaviour {

    public List<Rigidbody> rigidbodies;
    public bool isKinematic;
    public bool useGravity = true;
    public bool addForce;
    public Vector3 forceVector;
    
    public void changeRigidbodyProperties () {
        if (rigidbodies != null && rigidbodies.Count > 0) {
			for (int i = 0, cnt = rigidbodies.Count; i < cnt; i++) {
				if (rigidbodies[i] == null) {
					continue;
				}
            
				rigidbodies[i].useGravity = useGravity;
				rigidbodies[i].isKinematic = isKinematic;

				// The force is added only after isKinematic is written, so a body that was just
				// made kinematic gets no push.
				if (!rigidbodies[i].isKinematic && addForce) {
					rigidbodies[i].AddForce(forceVector);
				}
			}
        }
	}
}
