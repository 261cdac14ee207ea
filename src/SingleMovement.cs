using UnityEngine;

/// <summary>
/// A target's displacement over a time; step / timeDelta is its velocity.
/// </summary>
public struct SingleMovement {
	public Vector3 step;
	public float timeDelta;
}
