/*
 * Binds a checkbox to its parent SettingsGUIReceiverParent as a value of 0 or 1. The init
 * overloads set the toggle from a stored value, and only after one of them has run does
 * toggleCheckBox flip the state and push it to the parent through notifyParent. reverseCheckbox
 * inverts the mapping in both directions, so a checked reversed box reports 0.
 */
using UnityEngine;

public class SettingsGUIReceiverCheckbox : MonoBehaviour, SettingsGUIReceiver {
	public bool	 								reverseCheckbox;
	private UIToggle							toggle;
	private bool 								checkBoxActive;
	private SettingsGUIReceiverParent			parentReceiver;
	
	private bool initialized = false;
	
	private void Awake() {
		toggle = GetComponent<UIToggle>();
		// The parent receiver must sit on the immediate parent transform; otherwise notifyParent
		// only logs a warning.
		parentReceiver = transform.parent.GetComponent<SettingsGUIReceiverParent>();
	}
	
	private float getValue() {
		if(checkBoxActive) {
			if(reverseCheckbox) {
				return 0.0f;
			} else {
				return 1.0f;
			}
		} else {
			if(reverseCheckbox) {
				return 1.0f;
			} else {
				return 0.0f;
			}
		}	
	}
	
	//setValue functionss
	public void init(int intValue) {
		initialized = true;		
		if(intValue == 0) {
			if(reverseCheckbox) {
				toggleCheckbox(true);
			} else {
				toggleCheckbox(false);
			}
		} else if(intValue == 1) {
			if(reverseCheckbox) {
				toggleCheckbox(false);
			} else {
				toggleCheckbox(true);
			}
		} else {
			showWarning(intValue);
		}
	}
	
	public void init(string stringValue) {
		initialized = true;
		// Accepts true or false in any letter case, or exactly 1 or 0; anything else only logs a
		// warning.
		if(string.Equals(stringValue.ToLower(), "true") || string.Equals(stringValue, "1")) {
			init(1);
		} else if(string.Equals(stringValue.ToLower(), "false") || string.Equals(stringValue, "0")) {
			init(0);
		} else {
			showWarning(stringValue);
		}
	}
	
	public void init(float floatValue) {
		initialized = true;
		// The cast truncates toward zero, so 0.9 becomes 0 and 1.5 becomes 1.
		init((int) floatValue);
	}
	
	//button functions
	public void notifyParent() {
		if(parentReceiver != null) {
			parentReceiver.updateValues(getValue());
		} else {
			showWarningNoParent();
		}
	}
	
	public void toggleCheckBox() {
		// Before any init, clicks change nothing and the parent is not told.
		if( !initialized ) {
			return;
		}
		
		checkBoxActive = !checkBoxActive;
		notifyParent();			
	}
	
	private void toggleCheckbox(bool active) {
		toggle.value = active;
		checkBoxActive = active;
	}
	
	//debug and testing functions	
	private void showWarning(int intValue) {
		Debug.LogWarning("SettingsGUIReceiverCheckBox, init(int), intValue = " + intValue + ". value should be 0 or 1, wrong init method?");
	}
	
	private void showWarning(string stringValue) {
		Debug.LogWarning("SettingsGUIReceiverCheckBox, init(string), stringValue = " + stringValue + ". value should be '0' or '1', wrong init method?");
	}
	
	private void showWarningNoParent() {
		Debug.LogWarning("SettingsGUIReceiverCheckBox, notifyParent(), Parent is == null, message cannot be sent");
	}

	public void printReceiver() {
	}
}
