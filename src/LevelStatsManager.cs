/*
 * Tracks play statistics for the active level, writing every change through PrefsKeys and
 * mirroring totals into GeneralStatsCounter. startLevelStats reloads the level's prefs from
 * Levels, marks a first play, counts the play, stamps the time, reports passed time milestones and
 * starts the timers. Scaled game time and real time are timed side by side.
 * stopCountingTimeAndSave folds the open span into both the level totals and the global totals,
 * and pause and resume stop and restart it. Its Instance getter does not call DontDestroyOnLoad.
 */
using UnityEngine;

public class LevelStatsManager : MonoBehaviour
{
	private static LevelStatsManager instance;
	public static LevelStatsManager Instance
	{
		get
		{
			if(instance == null)
			{
				GameObject g = GameObject.Find("LevelStatsManager");
				
				if(g != null) {
					instance = g.GetComponent<LevelStatsManager>();
					
					if(instance == null) {
						instance = g.AddComponent<LevelStatsManager>();
					}
				} else {
					g = new GameObject("LevelStatsManager");
					instance = g.AddComponent<LevelStatsManager>();
				}
			}
			return instance;
		}
	}
	
	public bool firstTimePlaying = false;
	
	public LevelData activeLevelData;
	
	/// <summary>
	/// Caches the level that is active when this component is created. startLevelStats fetches it
	/// again after reloading prefs.
	/// </summary>
	void Awake()
	{
		activeLevelData = Levels.Instance.getActiveLevelData();
	}
	
	public LevelParams getActiveLevel()
	{
		return activeLevelData.levelParams;
	}
	
	public LevelPrefs getActiveLevelPrefs()
	{
		return activeLevelData.levelPrefs;
	}
	
	public long secondsFromLastPlayed;
	
	public float timeStarted = 0;
	public float realTimeStarted = 0;
	
	public bool isCountingTime = false;
	
	
	public void startLevelStats()
	{
		// Reloads the level's prefs before they are read, so the counters below start from the
		// stored values.
		Levels.Instance.loadActiveLevelData();
		
		activeLevelData = Levels.Instance.getActiveLevelData();
		
		if(activeLevelData.levelPrefs.played == true)
		{
			activeLevelData.levelPrefs.played = true;
			firstTimePlaying = false;
		}
		else
		{
			firstTimePlaying = true;
			
			// A first play writes the Played key, so the next startLevelStats, which reloads
			// prefs, treats the level as already played.
			PrefsKeys.setLevelKeyBool(activeLevelData.levelParams, PrefsKeys.LevelKey.Played, true);
		}
		
		activeLevelData.levelPrefs.timesPlayed++;
		PrefsKeys.setLevelKeyInt(activeLevelData.levelParams, PrefsKeys.LevelKey.TotalPlayedCnt, activeLevelData.levelPrefs.timesPlayed);
		
		// Converts DateTime ticks to whole seconds, which is the same unit as the stored
		// lastPlayedTime. The difference gives the gap since the previous play.
		long t = System.DateTime.Now.Ticks/System.TimeSpan.TicksPerSecond;
		secondsFromLastPlayed = t - activeLevelData.levelPrefs.lastPlayedTime;
		
		activeLevelData.levelPrefs.lastPlayedTime = t;
		PrefsKeys.setLevelKeyString(activeLevelData.levelParams, PrefsKeys.LevelKey.LastPlayedTime, t.ToString());
		
		int next = PrefsKeysMain.getTimeMilestone();
		// Advances the stored milestone index while TimeMilestones reports that the next milestone
		// has been passed by the floored total real play time. Each step is reported. The max
		// counter caps this at 100 steps per call.
		for(int max = 100; TimeMilestones.getNextMilestonePassed(next, Mathf.FloorToInt(PrefsKeysMain.getTotalRealTimePlayed(0.0f))) && max > 0; max--)
		{
			next++;
			PrefsKeysMain.setTimeMilestone(next);
			AnalyticsController.reportTimeMilestone(next);
		}
		
		startCountingTime();
		
		GeneralStatsCounter.Instance.addLoadedLevelCount(1);
	}
	
	
	
	void OnApplicationPause(bool pause)
	{
		if(pause == true)
		{
			if(isCountingTime == true)
			{
				stopCountingTimeAndSave();
			}
			isCountingTime = false;
		}
		else
		{
			if(isCountingTime == false)
			{
				startCountingTime();
			}
		}
	}
	
	
	public void startCountingTime()
	{
		timeStarted = Time.time;
		realTimeStarted = Time.realtimeSinceStartup;
		isCountingTime = true;
	}
	
	public void stopCountingTimeAndSave()
	{
		StaticHelpers.Log("<color='lime'>stop countingtime</color>");
		
		// When timing is not running this returns without saving, so a second call before a
		// restart cannot add the same span again.
		if(isCountingTime != true) return;
		
		StaticHelpers.Log("<color='lime'>stop countingtime 2</color>");
		
		// The same elapsed span goes to the level totals here and to the global totals below.
		activeLevelData.levelPrefs.totalTime += (Time.time - timeStarted);
		activeLevelData.levelPrefs.totalRealTime += (Time.realtimeSinceStartup - realTimeStarted);
		
		PrefsKeys.setLevelKeyFloat(activeLevelData.levelParams, PrefsKeys.LevelKey.TotalTimePlayed, activeLevelData.levelPrefs.totalTime);
		PrefsKeys.setLevelKeyFloat(activeLevelData.levelParams, PrefsKeys.LevelKey.TotalRealTimePlayed, activeLevelData.levelPrefs.totalRealTime);
		
		GeneralStatsCounter.Instance.addTotalTimePlayed( (Time.time - timeStarted) );
		GeneralStatsCounter.Instance.addTotalRealTimePlayed( (Time.realtimeSinceStartup - realTimeStarted) );
		
		
		// Moves the start points to now so a later restart measures only new time.
		timeStarted = Time.time;
		realTimeStarted = Time.realtimeSinceStartup;
		
		isCountingTime = false;
	}
	
	public void saveLevelFailed()
	{
		StaticHelpers.Log("<color='lime'>saveFAiled</color>");
		
		activeLevelData.levelPrefs.timesFailed++;
		PrefsKeys.setLevelKeyInt(activeLevelData.levelParams, PrefsKeys.LevelKey.TotalFailedCount, activeLevelData.levelPrefs.timesFailed);
		
		GeneralStatsCounter.Instance.addFailedLevelCount(1);
	}
	
	public void saveLevelSucceeded()
	{
		StaticHelpers.Log("<color='lime'>saveSuccess</color>");
		
		activeLevelData.levelPrefs.timesSucceeded++;
		PrefsKeys.setLevelKeyInt(activeLevelData.levelParams, PrefsKeys.LevelKey.TotalCompletedCount, activeLevelData.levelPrefs.timesSucceeded);
		
		GeneralStatsCounter.Instance.addSucceededLevelCount(1);
	}
	
	/// <summary>
	/// Counts the success through saveLevelSucceeded first, then reports the first completion and
	/// stores the Completed flag.
	/// </summary>
	public void saveLevelSucceededFistTime()
	{
		saveLevelSucceeded();
		
		AnalyticsController.reportLevelCompletedFirstTime(activeLevelData);
		
		PrefsKeys.setLevelKeyBool(activeLevelData.levelParams, PrefsKeys.LevelKey.Completed, true);
	}
	
	
	public void LoadLevelStats()
	{
	}
	
	
}
