/*
 * Shows and hides a UI panel by tweening this transform and toggling its first child, which holds
 * the visible content. Awake adds the NGUI position, alpha and scale tweens that the inspector
 * flags call for, and hides the child until the first show. Animate sets up each chosen tween for
 * showing or hiding and plays it; the first overload also drives the panels in
 * additionalAnimationsToRun. Hiding can end in disableNotify, which turns the child off again, and
 * showing can end in shakeAnimation, which plays a clip matched to the slide direction. The
 * isVissible flag turns repeated show or hide calls into no-ops.
 */
using UnityEngine;

public class PanelAnimationInfo : MonoBehaviour {

	/// <summary>
	/// Off-screen offsets in local units: a show slides from the SlideFrom offset to zero, and a
	/// hide slides from zero to the SlideTo offset.
	/// </summary>
	private const float HIDE_LEFT = -2000;
	private const float HIDE_RIGHT = 2000;
	private const float HIDE_TOP = 2000;
	private const float HIDE_DOWN = -2000;

	/// <summary>
	/// A SlideFrom of none turns sliding off; Awake copies SlideFrom into SlideTo when SlideTo is
	/// none, so the panel leaves the way it came.
	/// </summary>
	public SlideAnimation SlideFrom = SlideAnimation.none;
	public SlideAnimation SlideTo = SlideAnimation.none;
	/// <summary>
	/// When set, each hide tween ends in disableNotify, which deactivates the content child.
	/// </summary>
	public bool disableWhenOfScreen = true;
	public bool startWithAnimation;
	
	public bool Fade;
	public bool ScaleAnimation;
	public float AnimationDelay;

	public float SlideDuration = 1;
	public float FadeDuration = 1;
	public float ScaleDuration = 1;

	public bool useShakeAnimation;
	public bool playSoundOnlyOnShow = true;
	public animationList animations;

	public Collider[] colliderList;

	public bool useAnimationSound;
	public UnpitchedSoundPlayer.SoundTypes soundOnAnimationStart;

	/// <summary>
	/// The first child of this transform; every activation targets it, so the panel needs at least
	/// one child or GetChild(0) fails.
	/// </summary>
	private GameObject GUI;
	private TweenPosition tweenPosition;
	private TweenAlpha tweenAlpha;
	private TweenScale tweenScale;
	/// <summary>
	/// Starts false, so a first Animate(false) is ignored and a first Animate(true) runs.
	/// </summary>
	private bool isVissible;
	private EventDelegate shakeDelegate;
	private UIWidget widget;
	private Transform _transform;
	public PanelAnimationInfo[] additionalAnimationsToRun;
	// Use this for initialization
	void Awake () {
		_transform = GetComponent<Transform>();
		// Calls shakeAnimation by name; addDelegate attaches it as an on-finished handler to one
		// of the tweens.
		shakeDelegate = new EventDelegate(this, "shakeAnimation");
		GUI = _transform.GetChild(0).gameObject;

		if (SlideFrom != SlideAnimation.none) {
			if (tweenPosition == null) tweenPosition = gameObject.AddComponent<TweenPosition>();
			// Both ends are parked at -1000 on every axis until positionTween sets the real
			// values.
			tweenPosition.from = Vector3.one*-1000f;
			tweenPosition.to = Vector3.one*-1000f;
			if (SlideTo == SlideAnimation.none) SlideTo = SlideFrom;
			if (disableWhenOfScreen) NGUITools.SetActive(GUI, false);
			
		}
		if (Fade) {
			// A UIPanel is left alone; otherwise the existing or newly added widget starts fully
			// transparent, ready for the fade-in.
			if (GetComponent<UIPanel>() == null) {
				widget = GetComponent<UIWidget>();
				if (widget == null) {
					gameObject.AddComponent<UIWidget>().alpha = 0;
				} else {
					widget.alpha = 0;
				}
			}
			NGUITools.SetActive(GUI, false);
			if (tweenAlpha == null) tweenAlpha = gameObject.AddComponent<TweenAlpha>();
		}
		if (ScaleAnimation) { 
			NGUITools.SetActive(GUI, false);
			if (tweenScale == null) tweenScale = gameObject.AddComponent<TweenScale>();
		}
		// Plays the show animation straight away, using the tweens set up above.
		if (startWithAnimation) Animate(true);
	}

	/// <summary>
	/// forceFastShow cuts each tween to 0.01 and skips AnimationDelay. Without a slide, the
	/// transform snaps to local zero; if _transform is missing it is only fetched, and the snap
	/// waits for a later call.
	/// </summary>
	public void Animate(bool show, bool forceFastShow = false) {
		if (show == isVissible) return;
		isVissible = show;
		if (SlideFrom != SlideAnimation.none) {
			positionTween(show, forceFastShow);
		}else {
			if (_transform != null) {
				_transform.localPosition = Vector3.zero;
			} else {
				_transform = GetComponent<Transform>();
			}
		}

		if (Fade) {
			alphaTween(show, forceFastShow);
		}
		if (ScaleAnimation) {
			scaleTween(show, forceFastShow);
		}
		// A panel with no effect chosen falls back to fading, from this call on.
		if (!Fade && !ScaleAnimation && SlideFrom == SlideAnimation.none) {
			Fade = true;
			alphaTween(show, forceFastShow);
		}

		// Nested panels get the same flags, and each one's own isVissible check skips any that are
		// already in the requested state.
		for(int i = 0; i < additionalAnimationsToRun.Length; ++i) {
			additionalAnimationsToRun[i].Animate(show, forceFastShow);
		}

		// When shaking is on, the sound is played by shakeAnimation instead, which keeps it from
		// playing here as well.
		if (!useShakeAnimation && useAnimationSound) {
			if (playSoundOnlyOnShow) {
				if (show) {
					UnpitchedSoundPlayer.Instance.playSound(soundOnAnimationStart);
				}
			} else {
				UnpitchedSoundPlayer.Instance.playSound(soundOnAnimationStart);
			}
		}
	}

	/// <summary>
	/// Sends every tween's finish to useThisMethod on notifyThis instead of the internal shake and
	/// disable callbacks. It has no fast path, no nested panels and no sound. The fallback to
	/// fading is set before the tweens, so the fade branch below runs in the same call.
	/// </summary>
	public void Animate(bool show, GameObject notifyThis, string useThisMethod) {
		if (show == isVissible) return;
		isVissible = show;
		if (SlideFrom != SlideAnimation.none) {
			positionTween(show, notifyThis, useThisMethod);
		}else {
			if (_transform != null) {
				_transform.localPosition = Vector3.zero;
			} else {
				_transform = GetComponent<Transform>();
			}
		}
		
		if (!Fade && !ScaleAnimation && SlideFrom == SlideAnimation.none) {
			Fade = true;
		}
		if (Fade) {
			alphaTween(show, notifyThis, useThisMethod);
		}
		if (ScaleAnimation) {
			scaleTween(show, notifyThis, useThisMethod);
		}
	}

	
	/// <summary>
	/// ResetToBeginning comes first so a tween caught mid-play restarts from its start.
	/// </summary>
	private void positionTween(bool show, bool forceFastShow = false) {
		if (tweenPosition == null) tweenPosition = gameObject.AddComponent<TweenPosition>();
		tweenPosition.ResetToBeginning();
		if (forceFastShow) {
			tweenPosition.duration  = 0.01f;
		} else {
			tweenPosition.duration = SlideDuration;
			tweenPosition.delay = AnimationDelay;
		}
		if (show) {
			// The content is activated before sliding in, so it is visible while it moves.
			if (GUI == null) GUI = _transform.GetChild(0).gameObject;
			NGUITools.SetActive(GUI, true);
			tweenPosition.to = Vector3.zero;
			switch( SlideFrom) {
				case SlideAnimation.top:
					tweenPosition.from = new Vector3(0, HIDE_TOP, 0);
				break;
				case SlideAnimation.down:
					tweenPosition.from = new Vector3(0, HIDE_DOWN, 0);
				break;
				case SlideAnimation.left:
					tweenPosition.from = new Vector3(HIDE_LEFT, 0, 0);
				break;
				case SlideAnimation.right:
					tweenPosition.from = new Vector3(HIDE_RIGHT, 0, 0);
				break;
			}
			// Clearing the receiver on show keeps a previous hide's disableNotify callback from
			// firing after the panel is shown.
			if (useShakeAnimation) {
				tweenPosition.eventReceiver = gameObject;
				tweenPosition.callWhenFinished = "shakeAnimation";
			} else {
				tweenPosition.eventReceiver = null;
				tweenPosition.callWhenFinished = string.Empty;
			}
			
		}else {
			tweenPosition.from = Vector3.zero;
			// A hide starts at once, ignoring AnimationDelay.
			tweenPosition.delay = 0;
			switch (SlideTo) {
				case SlideAnimation.top:
					tweenPosition.to = new Vector3(0, HIDE_TOP, 0);
				break;
				case SlideAnimation.down:
					tweenPosition.to = new Vector3(0, HIDE_DOWN, 0);
				break;
				case SlideAnimation.left:
					tweenPosition.to = new Vector3(HIDE_LEFT, 0, 0);
				break;
				case SlideAnimation.right:
					tweenPosition.to = new Vector3(HIDE_RIGHT, 0, 0);
				break;
			}
			if (disableWhenOfScreen) {
				tweenPosition.eventReceiver = gameObject;
				tweenPosition.callWhenFinished = "disableNotify";
			}
		}
		// The finish handler is attached before PlayForward, so it is in place when the tween
		// starts.
		addDelegate();
		tweenPosition.PlayForward();
	}

	private void positionTween(bool show, GameObject notifyThis, string useThisMethod) {
		if (tweenPosition == null) tweenPosition = gameObject.AddComponent<TweenPosition>();
		tweenPosition.ResetToBeginning();
		tweenPosition.duration = SlideDuration;
		if (show) {
			if (GUI == null) GUI = _transform.GetChild(0).gameObject;
			NGUITools.SetActive(GUI, true);
			tweenPosition.to = Vector3.zero;
			switch( SlideFrom) {
				case SlideAnimation.top:
					tweenPosition.from = new Vector3(0, HIDE_TOP, 0);
				break;
				case SlideAnimation.down:
					tweenPosition.from = new Vector3(0, HIDE_DOWN, 0);
				break;
				case SlideAnimation.left:
					tweenPosition.from = new Vector3(HIDE_LEFT, 0, 0);
				break;
				case SlideAnimation.right:
					tweenPosition.from = new Vector3(HIDE_RIGHT, 0, 0);
				break;
			}
			tweenPosition.eventReceiver = notifyThis;
			tweenPosition.callWhenFinished = useThisMethod;
			
		}else {
			tweenPosition.from = Vector3.zero;
			switch (SlideTo) {
				case SlideAnimation.top:
					tweenPosition.to = new Vector3(0, HIDE_TOP, 0);
				break;
				case SlideAnimation.down:
					tweenPosition.to = new Vector3(0, HIDE_DOWN, 0);
				break;
				case SlideAnimation.left:
					tweenPosition.to = new Vector3(HIDE_LEFT, 0, 0);
				break;
				case SlideAnimation.right:
					tweenPosition.to = new Vector3(HIDE_RIGHT, 0, 0);
				break;
			}
			tweenPosition.eventReceiver = notifyThis;
			tweenPosition.callWhenFinished = useThisMethod;
		}
		addDelegate();
		tweenPosition.PlayForward();
	}

	/// <summary>
	/// The child is activated in both directions because a fade-out needs visible content. On show,
	/// a stored widget is reset to alpha 0 to match from.
	/// </summary>
	private void alphaTween(bool show, bool forceFastShow = false) {
		if (tweenAlpha == null) tweenAlpha = gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.ResetToBeginning();
		if (forceFastShow) {
			tweenAlpha.duration = 0.01f;
		} else {
			tweenAlpha.duration = FadeDuration;
			tweenAlpha.delay = AnimationDelay;
		}
		if (GUI == null) GUI = _transform.GetChild(0).gameObject;
		NGUITools.SetActive(GUI, true);
		if (show) {
			if (widget != null)  widget.alpha = 0;
			tweenAlpha.from = 0;
			tweenAlpha.to = 1;
			// The shake follows the fade only when there is no slide; with a slide, positionTween
			// chains it instead, so it is not set twice.
			if (useShakeAnimation && SlideFrom == SlideAnimation.none) {
				tweenAlpha.eventReceiver = gameObject;
				tweenAlpha.callWhenFinished = "shakeAnimation";
			}else {
				tweenAlpha.eventReceiver = null;
				tweenAlpha.callWhenFinished = string.Empty;
			}
		}else {
			tweenAlpha.from = 1;
			tweenAlpha.to = 0;
			tweenAlpha.delay = 0;
			if (disableWhenOfScreen) {
				tweenAlpha.eventReceiver = gameObject;
				tweenAlpha.callWhenFinished = "disableNotify";
			}
		}
		addDelegate();
		tweenAlpha.PlayForward();
	}
	
	private void alphaTween(bool show, GameObject notifyThis, string useThisMethod) {
		if (tweenAlpha == null) tweenAlpha = gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.ResetToBeginning();
		tweenAlpha.duration = FadeDuration;
		tweenAlpha.delay = AnimationDelay;
		if (GUI == null) GUI = _transform.GetChild(0).gameObject;
		NGUITools.SetActive(GUI, true);
		if (show) {
			if (widget != null)  widget.alpha = 0;
			tweenAlpha.from = 0;
			tweenAlpha.to = 1;
			tweenAlpha.eventReceiver = notifyThis;
			tweenAlpha.callWhenFinished = useThisMethod;
		}else {
			tweenAlpha.from = 1;
			tweenAlpha.to = 0;
			tweenAlpha.eventReceiver = notifyThis;
			tweenAlpha.callWhenFinished = useThisMethod;
		}
		addDelegate();
		tweenAlpha.PlayForward();
	}
	
	/// <summary>
	/// Show grows the scale from zero to one; hide shrinks it in a fixed 0.1, whatever
	/// ScaleDuration or forceFastShow is.
	/// </summary>
	private void scaleTween(bool show, bool forceFastShow = false) {
		if (tweenScale == null) tweenScale = gameObject.AddComponent<TweenScale>();
		tweenScale.ResetToBeginning();
		if (forceFastShow) {
			tweenScale.duration = 0.01f;
		}else {
			tweenScale.duration = ScaleDuration;
			tweenScale.delay = AnimationDelay;
		}
		
		if (GUI == null) GUI = _transform.GetChild(0).gameObject;
		NGUITools.SetActive(GUI, true);
		if (show) {
			tweenScale.from = Vector3.zero;
			tweenScale.to = Vector3.one;
			if (useShakeAnimation && SlideFrom == SlideAnimation.none) {
				tweenScale.eventReceiver = gameObject;
				tweenScale.callWhenFinished = "shakeAnimation";
			}else {
				tweenScale.eventReceiver = null;
				tweenScale.callWhenFinished = string.Empty;
			}
			// The scale is set to the start value at once, so the frames before the tween's first
			// update already match from.
			tweenScale.transform.localScale = Vector3.zero;
		}else {
			tweenScale.from = Vector3.one;
			tweenScale.to = Vector3.zero;
			tweenScale.delay = 0;
			tweenScale.duration = 0.1f;
			if (disableWhenOfScreen) {
				tweenScale.eventReceiver = gameObject;
				tweenScale.callWhenFinished = "disableNotify";
			}
			tweenScale.transform.localScale = Vector3.one;
		}
		addDelegate();
		tweenScale.PlayForward();
	}
	
	private void scaleTween(bool show, GameObject notifyThis, string useThisMethod) {
		if (tweenScale == null) tweenScale = gameObject.AddComponent<TweenScale>();
		tweenScale.ResetToBeginning();
		tweenScale.duration = FadeDuration;
		if (GUI == null) GUI = _transform.GetChild(0).gameObject;
		NGUITools.SetActive(GUI, true);
		if (show) {
			tweenScale.from = Vector3.zero;
			tweenScale.to = Vector3.one;
			tweenScale.eventReceiver = notifyThis;
			tweenScale.callWhenFinished = useThisMethod;
		}else {
			tweenScale.from = Vector3.one;
			tweenScale.to = Vector3.zero;
			tweenScale.eventReceiver = notifyThis;
			tweenScale.callWhenFinished = useThisMethod;
		}
		addDelegate();
		tweenScale.PlayForward();
	}

	/// <summary>
	/// Invoked by name as a tween's finish callback after a hide.
	/// </summary>
	public void disableNotify() {
		NGUITools.SetActive(GUI, false);
	}

	/// <summary>
	/// Reached from tween finish callbacks and from shakeDelegate, hence the early return when
	/// shaking is off. It reuses or adds a legacy Animation on the content child and registers a
	/// clip under the name "shake": the clip matching SlideFrom, or shakeScale when there is no
	/// slide.
	/// </summary>
	public void shakeAnimation() {
		if (!useShakeAnimation) return;
		Animation animation;
		if (GUI.GetComponent<Animation>()) {
			animation = GUI.GetComponent<Animation>();
		}else {
			animation = GUI.AddComponent<Animation>();
		}
		if (SlideFrom == SlideAnimation.none) {
			animation.AddClip(animations.shakeScale, "shake");
		}else {
			switch(SlideFrom) {
				case SlideAnimation.top:
					animation.AddClip(animations.shakeTop, "shake");
				break;
				case SlideAnimation.down:
					animation.AddClip(animations.shakeDown, "shake");
				break;
				case SlideAnimation.left:
					animation.AddClip(animations.shakeLeft, "shake");
				break;
				case SlideAnimation.right:
					animation.AddClip(animations.shakeRight, "shake");
				break;
			}
		}
		
		animation.clip = animation.GetClip("shake");
		// Speed 1/timeScale keeps the shake at real-time pace when the game is slowed; at a
		// timeScale of 0 the speed stays 1.
		animation["shake"].speed = Time.timeScale > 0 ? (1F/Time.timeScale) : 1F;
		animation.Play("shake");
		// With shaking on, the sound is played here rather than in Animate.
		if (useAnimationSound) {
			UnpitchedSoundPlayer.Instance.playSound(soundOnAnimationStart);
		}
	}

	/// <summary>
	/// Plays a clip given by the caller on the content child at speed 1/timeScale; for example, a
	/// timeScale of 0.5 gives speed 2.
	/// </summary>
	public void playShakeAnimationOnce(AnimationClip shakeAnimation) {
		Animation animation;
		if (GUI.GetComponent<Animation>()) {
			animation = GUI.GetComponent<Animation>();
		}else {
			animation = GUI.AddComponent<Animation>();
		}
		animation.AddClip(shakeAnimation, "shake");
		animation.clip = animation.GetClip("shake");
		animation["shake"].speed = (1F/Time.timeScale);
		animation.Play("shake");
	}

	/// <summary>
	/// Turns every collider in colliderList on or off together.
	/// </summary>
	public void enableCollider(bool enable) {
		for(int i = 0, count = colliderList.Length; i < count; i++) {
			colliderList[i].enabled = enable;
		}
	}

	/// <summary>
	/// Attaches shakeDelegate to just one tween, checking alpha first, then position, then scale.
	/// </summary>
	private void addDelegate() {
		if (tweenAlpha != null)  {
				tweenAlpha.SetOnFinished(shakeDelegate);
		}else if (tweenPosition != null) {
			tweenPosition.SetOnFinished(shakeDelegate);
		}else if (tweenScale != null) {
			tweenScale.SetOnFinished(shakeDelegate);
		}
	}
}
