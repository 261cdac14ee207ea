/*
 * Serializable holder for five shake clips, one per direction plus scale.
 */
using UnityEngine;

[System.Serializable]
public class animationList {
	public AnimationClip shakeTop;
	public AnimationClip shakeDown;
	public AnimationClip shakeLeft;
	public AnimationClip shakeRight;
	public AnimationClip shakeScale;
}
