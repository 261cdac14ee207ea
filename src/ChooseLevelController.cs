using UnityEngine;

/// <summary>
/// The level choice screen's receiver: each entry shows its lock and completed symbols from the saved
/// level data; an unlocked level starts through the loading scene, a locked one shows its popup.
/// </summary>
public class ChooseLevelController : GuiReceiver {
	public LevelGUIComponents[] levelEntries;
	public PopupDisplayer levelLockedPopup;

	private void Start() {
		for(int i = 0; i < levelEntries.Length; i++) {
			LevelParams levelParams = levelEntries[i].levelParams;
			NGUITools.SetActive(levelEntries[i].levelLockSymbol, !isUnlocked(levelParams));
			NGUITools.SetActive(levelEntries[i].levelCompletedSymbol, PrefsKeys.getLevelKeyBool(levelParams, PrefsKeys.LevelKey.Completed, false));
		}
	}

	private bool isUnlocked(LevelParams levelParams) {
		return PrefsKeys.getLevelKeyBool(levelParams, PrefsKeys.LevelKey.Unlocked, false);
	}

	/// <summary>
	/// An entry's button, with the entry's object.
	/// </summary>
	public void levelPressed(GameObject entry) {
		LevelParams levelParams = entry.GetComponent<LevelGUIComponents>().levelParams;
		if(isUnlocked(levelParams)) {
			Levels.Instance.loadLevel(levelParams, true);
		} else {
			showLevelLockedPopup();
		}
	}

	public override void showLevelLockedPopup() {
		GuiController.Instance.popupController.addPopupToQueue(getLevelLockedPopup());
	}

	public override PopupDisplayer getLevelLockedPopup() {
		return levelLockedPopup;
	}

	public override void chooseLevelBackButtonPressed() {
		Application.LoadLevel(SceneManager.mainMenu);
	}
}
