/*
 * Binds a slider to its parent receiver as a value from 0 to 1. The init overloads set the slider
 * without notifying the parent, while setSliderValueTouch reads the slider's current value and
 * pushes it up through notifyParent.
 */
using UnityEngine;

public class SettingsGUIReceiverSlider : MonoBehaviour, SettingsGUIReceiver {
	private UISlider							slider;
	private float 								sliderValue;
	private SettingsGUIReceiverParent			parentReceiver;

	private void Awake() {
		slider = GetComponent<UISlider>();
		parentReceiver = transform.parent.GetComponent<SettingsGUIReceiverParent>();
	}
	
	private float getValue() {
		return sliderValue;
	}
	
	public void init(int intValue) {
		// Only 0 and 1 are valid ints; for example, 2 logs a warning and leaves the slider as it
		// was.
		if(intValue == 0 || intValue == 1) {
			setSliderValue(intValue);
		} else {
			showWarning(intValue);
		}
	}
	
	public void init(string stringValue) {
		// Strings are never accepted here; this only logs a warning.
		showWarning(stringValue);
	}
	
	public void init(float floatValue) {
		// Values outside 0 to 1 are rejected, so 1.2 warns and keeps the previous value, while 0
		// and 1 themselves are accepted.
		if(floatValue < 0.0f || floatValue > 1.0f) {
			showWarning(floatValue);
		} else {
			slider.value = floatValue;
			sliderValue = floatValue;
		}
	}
	
	
	public void notifyParent() {
		if(parentReceiver != null) {
			parentReceiver.updateValues(sliderValue);
		} else {
			showWarningNoParent();
		}
	}
	
	public void setSliderValueTouch() {
		sliderValue = slider.value;	
		notifyParent();	
	}
	
	public void setSliderValue(float value) {
		slider.value = value;
		sliderValue = value;
	}
	
	private void showWarning(float floatValue) {
		Debug.LogWarning("SettingsGUIReceiverSlider, init(int/float), intValue/floatValue = " + floatValue + ". value should be 0.0 - 1.0, wrong init method?");
	}
	
	private void showWarning(string stringValue) {
		Debug.LogWarning("SettingsGUIReceiverSlider, init(int), stringValue = " + stringValue + ". String is invalid for slider, value should be 0.0 - 1.0, wrong init method?");
	}
	
	private void showWarningNoParent() {
		Debug.LogWarning("SettingsGUIReceiverSlider, notifyParent(), Parent is == null, message cannot be sent");
	}

	public void printReceiver()
	{
	}
}
