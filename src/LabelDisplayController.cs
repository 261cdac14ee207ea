/*
 * Shows one queued label at a time and hides it after its display time. AnimateLabel copies the
 * LabelData into the UILabel and the PanelAnimationInfo, removes the first entry of the priority
 * controller's labelList and starts the show animation. Its finish callback starts a real-time
 * wait, after which HideLabel runs and the LabelController is asked for the next label. Both
 * connect methods must be called before a label is animated.
 */
using UnityEngine;
using System.Collections;

public class LabelDisplayController : MonoBehaviour {
	public UILabel			label;
	public SlideAnimation	slide = SlideAnimation.none; 

	//private properties
	private Transform 					_transform;
	
	private LabelData 					currentLabelData;
	private PanelAnimationInfo 			panelAnimation;
	private LabelController				LC;
	private LabelPriorityController		LPC;

	private bool 						hideAlreadyCalled = false;

	private void Awake() {
		_transform = GetComponent<Transform>();
		panelAnimation = GetComponent<PanelAnimationInfo>();
	}
	
	public void connectLabelController(LabelController LC) {
		this.LC = LC;
	}
	
	public void connectLabelPriorityController(LabelPriorityController LPC) {
		this.LPC = LPC;
	}
	
	public void AnimateLabel(LabelData label) {
		// While a label is shown, the call is ignored; HideLabel clears currentLabelData so the
		// next one is accepted.
		if(currentLabelData != null) {
			return;
		}
		
		currentLabelData = label;
		
		if(label.CurrentSize > LabelController.MAX_SIZE) {
			label.CurrentSize = LabelController.MAX_SIZE;
		} else if(label.CurrentSize < LabelController.MIN_SIZE) {
			label.CurrentSize = LabelController.MIN_SIZE;
		}
		
		//Setup
		this.label.text 			= label.CurrentText;
		this.label.fontSize 		= label.CurrentSize;
		this.label.color 			= label.CurrentColor;
		panelAnimation.useShakeAnimation 	= label.UseShake;
		panelAnimation.ScaleAnimation 		= label.UseScaleTween;
		// With neither shake nor scale set, a fade is forced so the label still animates; this
		// also changes the passed LabelData.
		if(!label.UseShake && !label.UseScaleTween) {
			label.UseAlphaTween = true;
		}
		panelAnimation.Fade 				= label.UseAlphaTween;
		if(label.UsePositionTween) {
			panelAnimation.SlideFrom		= slide;
			panelAnimation.SlideTo			= slide;
		} else {
			panelAnimation.SlideFrom		= SlideAnimation.none;
			panelAnimation.SlideTo			= SlideAnimation.none;
		}
		panelAnimation.FadeDuration 		= label.AnimationTime;
		panelAnimation.SlideDuration 		= label.AnimationTime;
		panelAnimation.ScaleDuration		= label.AnimationTime;
		
		hideAlreadyCalled = false;
		
		//Remove label for next labels entering the stage
		LPC.labelList.RemoveAt(0);
		
		panelAnimation.Animate(true, gameObject, "showLabelAnimationFinished");
		
		print("LABELDISPLAYCONTROLLER, AnimateLabel()");
	}
			
	public void HideLabel(bool kill) {
		StopCoroutine("hideLabelCoroutine");
		
		currentLabelData = null;
		
		panelAnimation.Animate(false, kill);
		
		print("LABELDISPLAYCONTROLLER, HideLabel()");
	}
	
	public void showLabelAnimationFinished() {
		if(hideAlreadyCalled) {
			return;
		}
		hideAlreadyCalled = true;
		
		StartCoroutine("hideLabelCoroutine");
		
		print("LABELDISPLAYCONTROLLER, showLabelAnimationFinished()");
	}

	//coroutines
	private IEnumerator hideLabelCoroutine() {
		float startTime = Time.realtimeSinceStartup;
		// Real time is used, so the wait still ends while Time.timeScale is 0.
		while(Time.realtimeSinceStartup < startTime + currentLabelData.DisplayTime) {
			yield return null;
		}
		
		// Hiding first clears currentLabelData, so a following AnimateLabel call is not ignored.
		HideLabel(false);
		LC.showNextLabel(LPC);
		
		print("LABELDISPLAYCONTROLLER, hideLabelCoroutine()");
	}
	
	
	//Getters & Setters
	public LabelData CurrentLabelData { get { return currentLabelData; } }
}
