using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps one normal popup and at most one confirmation popup on screen; the rest wait in a list
/// ordered by ascending Priority.
/// </summary>
public class PopupController : MonoBehaviour {

	//popup priority list
	private List<PopupDisplayer>	popupPriorityList;
	private PopupDisplayer			currentPopup;
	private PopupDisplayer			confirmationPopup;

    public GlobalPopups             globalPopup;

	private void Awake() {
		popupPriorityList = new List<PopupDisplayer>();
	}
	
	public void addPopupToQueue(PopupDisplayer popup) {
		//check if current popup is null
		if(currentPopup == null) {
			// With nothing shown, a confirmation popup skips the queue; a second one is discarded,
			// not queued.
			if(popup.Data.ConfirmationPopup) {
				if(confirmationPopup == null) {
					confirmationPopup = popup;
					confirmationPopup.showPopup();
				} else {
					Debug.LogWarning("PopupController, addPopupToQueue(), You're trying to add confirmation popup when one is already disaplayed. New confirmation popup WILL NOT BE ADDED!");
				}
			} else {
				popupPriorityList.Add(popup);
				// OrderBy is stable, so equal priorities keep arrival order; the smallest Priority
				// value is shown first.
				popupPriorityList = popupPriorityList.OrderBy(x => x.Data.Priority).ToList(); //sort from smallest value to biggest priority
				showNextPopup();
			}
		} else {
			// A confirmation popup goes over the current popup when the current Priority is at
			// least its own; it replaces any shown confirmation, which is hidden first.
			if(currentPopup.Data.Priority >= popup.Data.Priority && popup.Data.ConfirmationPopup) {
				if(confirmationPopup != null) {
					confirmationPopup.hidePopup();
				}
				confirmationPopup = popup;
				StaticHelpers.Log("PopupController, addPopupToQueue(), showConfirmationPopup");
				confirmationPopup.showPopup();
			} else {
				popupPriorityList.Add(popup);
				popupPriorityList = popupPriorityList.OrderBy(x => x.Data.Priority).ToList(); //sort from smallest value to biggest priority
			}
		}
	}
	
	public void hideCurrentPopup() {
		if(currentPopup != null) {
			currentPopup.hidePopup();
			currentPopup = null;
			// The next queued popup is shown immediately after the current one closes.
			showNextPopup();
		}
	}
	
	public void hideConfirmationPopup() {
		if(confirmationPopup != null) {
			confirmationPopup.hidePopup();
			confirmationPopup = null;
			
			// Queue advances only if no normal popup is showing, so a confirmation over a popup
			// does not start a second one.
			if(currentPopup == null) {
				showNextPopup();
			}
		}
	}
	
	private void showNextPopup() {
		if(popupPriorityList.Count > 0) {
			// A queued confirmation at the head blocks the queue while another confirmation is
			// shown; it stays at index 0.
			if(popupPriorityList[0].Data.ConfirmationPopup) {
				
				
				if(confirmationPopup == null) {
					confirmationPopup = popupPriorityList[0];
					popupPriorityList.RemoveAt(0);
					confirmationPopup.showPopup();
				} else {
					Debug.LogWarning("PopupController, showNextPopup(), You're trying to show confirmation popup when one is already disaplayed. New confirmation popup WILL NOT BE DISPLAYED!");
				}
			} else {
				currentPopup = popupPriorityList[0];
				popupPriorityList.RemoveAt(0);
				currentPopup.showPopup();
			}
		} else {
			// A confirmation still shown stays referenced, so it can be answered and hidden.
			currentPopup = null;
		}
	}
	
	public void confirmationPopupYesPressed() {
		if(confirmationPopup != null) {
			confirmationPopup.callYesCallback();
		}
	}
	
	public void confirmationPopupNoPressed() {
		if(confirmationPopup != null) {
			confirmationPopup.callNoCallback();
		}
	}
	
	[System.Serializable]
	public class GlobalPopups {
        public PopupDisplayer    rateUsPopup;
        public PopupDisplayer    settingsPopup;
    }
}
