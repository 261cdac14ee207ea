using UnityEngine;

/// <summary>
/// Analytics reports, written to the log: the analytics service is not part of this build.
/// </summary>
public static class AnalyticsController {
	public static void reportSceneLaunched(string sceneName) {
		Debug.Log("Analytics: scene launched " + sceneName);
	}

	public static void reportTimeMilestone(int milestoneIndex) {
		Debug.Log("Analytics: time milestone " + milestoneIndex);
	}

	public static void reportLevelCompletedFirstTime(LevelData level) {
		Debug.Log("Analytics: level completed first time " + level.levelParams.makeString());
	}
}
