/*
 * Cycles a label through an inspector-defined list of localized entries, selected by clamped index
 * or by localization key through the init overloads. Awake shows the entry at currentData right
 * away. switchTextFieldValue advances to the next entry, wraps to the first after the last, and
 * calls saveValue, which only prints a message; notifyParent sends the index to the parent only
 * when something else calls it.
 */
using UnityEngine;
using System;

public class SettingsGUIReceiverTextFieldAutoSave : MonoBehaviour, SettingsGUIReceiver {
	public enum	KeyType
	{
		levelGraphics = 0,
		enemyGraphics = 1,
	}
	
	private int									dataCount;
	private int 								currentData;
	public	TextFieldData[] 					Data; 	
	public	UILabel								label;
	private string 								labelValue;
	private SettingsGUIReceiverParent			parentReceiver;
	public KeyType type;
	
	[Serializable]
	public class TextFieldData {
        public string		LocalizationKey;
        public Color		color;
    }
	
	private void Awake() {
		parentReceiver = transform.parent.GetComponent<SettingsGUIReceiverParent>();
		dataCount = Data.Length;
		// currentData starts at 0, so this shows the first entry, and Data needs at least one
		// entry by Awake.
		setTextFieldValue(currentData);
	}
	
	private string getValue() {
		return labelValue;
	}
	
	public void init(int intValue) {
		// With three entries, -1 selects entry 0 with a warning, and 5 selects entry 2.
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
		
		// Unlike the plain text field, the parent is not told here; only saveValue runs.
		saveValue();
	}
	
	private void saveValue()
	{
		print("SettingsGUI save value!!");
	}
	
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

	public void printReceiver() {
	}
}
