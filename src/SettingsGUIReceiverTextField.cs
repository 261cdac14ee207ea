/*
 * Cycles a label through an inspector-defined list of localized entries and reports the selected
 * index to the parent receiver. The init overloads select an entry by index, with clamping, or by
 * localization key. switchTextFieldValue advances to the next entry, wraps to the first after the
 * last, and sends the new index up as a float through updateValues.
 */
using UnityEngine;
using System;

public class SettingsGUIReceiverTextField : MonoBehaviour, SettingsGUIReceiver {
	private int									dataCount;
	private int 								currentData;
	public	TextFieldData[] 					Data; 	
	public	UILabel								label;
	private string 								labelValue;
	private SettingsGUIReceiverParent			parentReceiver;
	
	[Serializable]
	public class TextFieldData {
        public string		LocalizationKey;
        public Color		color;
    }
	
	private void Awake() {
		parentReceiver = transform.parent.GetComponent<SettingsGUIReceiverParent>();
		dataCount = Data.Length;
	}
	
	private string getValue() {
		return labelValue;
	}
	
	public void init(int intValue) {
		// Out-of-range indexes are clamped: with three entries, -1 selects entry 0 with a warning,
		// and 5 selects entry 2 without one.
		if(intValue < 0) {
			showWarning(intValue);
			setTextFieldValue(0);
		} else if(intValue >= dataCount) {
			setTextFieldValue(dataCount-1);
		} else {
			setTextFieldValue(intValue);
		}
	}
	
	public void init(string stringValue) {
		setTextFieldValue(stringValue);
	}
	
	public void init(float floatValue) {
		// Truncates, so 1.7 selects entry 1.
		init((int) floatValue);
	}		
	
	public void notifyParent() {
		if(parentReceiver != null) {
			parentReceiver.updateValues(currentData);
		}
	}
	
	public void switchTextFieldValue() {
		currentData++;
		if(currentData >= dataCount) {
			currentData = 0;
		}
		
		label.text = Localization.Get(Data[currentData].LocalizationKey);
		label.color = Data[currentData].color;
		labelValue = Localization.Get(Data[currentData].LocalizationKey);
		
		notifyParent();
	}
	
	/// <summary>
	/// Has no bounds check; callers must pass 0 to Data.Length - 1.
	/// </summary>
	public void setTextFieldValue(int value) {
		label.color = Data[value].color;
		labelValue = Localization.Get(Data[value].LocalizationKey);
		label.text = labelValue;
		
		currentData = value;	
	}
	
	public void setTextFieldValue(string value) {
		// The key must match exactly, including case, and the first match wins; no match logs an
		// error and keeps the current entry.
		for(int i=0; i<dataCount; i++) {
			if(value.Equals(Data[i].LocalizationKey)) {
				label.text = Localization.Get(value);
				label.color = Data[i].color;
				labelValue = value;
				
				currentData = i;
				return;
			}
		}
		showError(value);			
	}
	
	//debug and tests functions
	private void showWarning(float floatValue) {
		Debug.LogWarning("SettingsGUIReceiverTextField, init(int/float), Value = " + floatValue + ". value should be >= 0 and < dataCount! Highiest quality level will be set - " + Data[dataCount-1].LocalizationKey);
	}
	
	private void showError(string stringValue) {
		Debug.LogError("SettingsGUIReceiverTextField, setTextFieldValue(string), stringValue = " + stringValue + ". String value should be as defined in SettingsGUIReceiverTextField inspector");
	}

	public void printReceiver()
	{
	}
}
