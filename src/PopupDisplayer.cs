/*
 * Shows or hides a popup by running each assigned panel animation in or out. It keeps optional yes
 * and no callbacks, with their argument arrays, for callYesCallback and callNoCallback to invoke;
 * when no callback is set, those calls do nothing.
 */
using UnityEngine;

public class PopupDisplayer : MonoBehaviour {
	public PopupData					data;
	public PanelAnimationInfo[]			popupAnimations;
	
	private int							animationCount;
	
	private PopupCallbackManager.popupCallbackMethod	callBackFunctionYes; 
	private PopupCallbackManager.popupCallbackMethod 	callBackFunctionNo;
	
	private Object[] 					argsYes;
	private Object[] 					argsNo;
	
	void Awake() {
		// Counted once, so the animation array must be set before Awake.
		animationCount = popupAnimations.Length;
	}
	
	public void showPopup() {
		for(int i=0; i<animationCount; i++) {
			popupAnimations[i].Animate(true, false);
		}
	}
	
	public void hidePopup() {
		for(int i=0; i<animationCount; i++) {
			popupAnimations[i].Animate(false, false);
		}
	}
	
	public PopupData Data { 
		get {return data;}
		set {data = value;}
	}
	
	public void setCallbackFunctionYes(PopupCallbackManager.popupCallbackMethod callBackFunctionYes = null, params Object[] argsYes) {
		this.callBackFunctionYes = callBackFunctionYes;
		
		// A null array keeps the previously stored arguments; calling with no extra arguments
		// stores an empty array instead.
		if(argsYes != null) {
			this.argsYes = argsYes;
		}
	}
	
	public void setCallbackFunctionNos(PopupCallbackManager.popupCallbackMethod callBackFunctionNo = null, params Object[] argsNo) {
		this.callBackFunctionNo = callBackFunctionNo;
		
		if(argsNo != null) {
			this.argsNo = argsNo;
		}
	}
	
	public void callYesCallback() {
		if(callBackFunctionYes != null) {
			callBackFunctionYes(argsYes);
		}
	}
	
	public void callNoCallback() {
		if(callBackFunctionNo != null) {
			callBackFunctionNo(argsNo);
		}
	}
}
