using UnityEngine;

/// <summary>
/// Unlocks a level by storing its Purchased and Unlocked flags, reloading its prefs into Levels,
/// and then loading it through the loading scene.
/// </summary>
public class LevelUnlockController
{
	public static void  unlockLevel(int gemCost, LevelParams levelToUnlock, bool isPurchased)
	{
		PrefsKeys.setLevelKeyBool(levelToUnlock, PrefsKeys.LevelKey.Purchased, isPurchased);
		PrefsKeys.setLevelKeyBool(levelToUnlock, PrefsKeys.LevelKey.Unlocked, true);
		
		Levels.Instance.loadDataFromPrefs(levelToUnlock);
		
		Levels.Instance.loadLevel(levelToUnlock, true);
	}
	
}
