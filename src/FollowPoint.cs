/*
 * Each late update, copies the target's position onto this object while following is enabled.
 */
using UnityEngine;

public class FollowPoint : MonoBehaviour {

    public Transform target;
    public bool shouldFollow = true;

    void LateUpdate() {
        if (target && shouldFollow)
        {
            transform.position = target.transform.position;
        }
    }
}
