/*
 * Serializable popup settings: a priority that orders the popup queue and a flag marking
 * confirmation popups.
 */
using UnityEngine;

[System.Serializable]
public class PopupData {
	public int		priority;
	public bool		confirmationPopup;
	
	//constructor parameterless
	public PopupData() {
	}
	
	public int Priority { get { return priority; } }
	public bool ConfirmationPopup { get { return confirmationPopup; } }
}
