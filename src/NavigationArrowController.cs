/*
 * Shows the arrow object and, each frame once a target is set, turns it toward that target
 * horizontally; showArrowIntro only shows it and plays the intro clip if present.
 */
using UnityEngine;

/// <summary>
/// The tutorial's arrow: introduced once, then pointing at its target on the ground plane.
/// </summary>
public class NavigationArrowController : MonoBehaviour {
	private static NavigationArrowController instance;

	public static NavigationArrowController Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType<NavigationArrowController>();
			}
			return instance;
		}
	}

	public GameObject arrow;
	public string introAnimationName = "arrowIntro";

	private Transform target;

	void Awake() {
		instance = this;
	}

	public void showArrowIntro() {
		NGUITools.SetActive(arrow, true);
		if(animation != null && animation[introAnimationName] != null) {
			animation.Play(introAnimationName);
		}
	}

	public void ShowArrow(Transform arrowTarget) {
		target = arrowTarget;
		NGUITools.SetActive(arrow, true);
	}

	void Update() {
		if(target == null || arrow == null) {
			return;
		}
		Vector3 direction = target.position - arrow.transform.position;
		// Zeroing y keeps the arrow level; a target straight above or below leaves a zero vector,
		// which is skipped so the last rotation stays.
		direction.y = 0f;
		if(direction != Vector3.zero) {
			arrow.transform.rotation = Quaternion.LookRotation(direction);
		}
	}
}
