/// <summary>
/// When to offer the rate-us popup: after enough level loads, for a completed level number between the
/// two limits, until the player has rated; asked again only after as many loads again.
/// </summary>
public static class RaterController {
	private static int levelLoads = 3;
	private static int minLevel = 2;
	private static int maxLevel = 30;

	public static int requiredLevelLoadsFirstTime {
		get { return levelLoads; }
		set { levelLoads = value; }
	}

	public static int minLevelCompletedToShowRater {
		get { return minLevel; }
		set { minLevel = value; }
	}

	public static int maxLevelCompletedToShowRater {
		get { return maxLevel; }
		set { maxLevel = value; }
	}

	public static bool shouldAskForRater(int activeLevelIndex) {
		if (PrefsKeysMain.getRaterYesWasClicked()) return false;
		int levelNumber = activeLevelIndex + 1;
		if (levelNumber < minLevel || levelNumber > maxLevel) return false;
		int loads = PrefsKeysMain.getLevelsLoaded();
		if (loads - PrefsKeysMain.getRaterWasAskedAtSceneCount(0) < levelLoads) return false;
		PrefsKeysMain.increaseRaterAskedCount(1);
		PrefsKeysMain.setRaterWasAskedAtSceneCount(loads);
		return true;
	}
}
