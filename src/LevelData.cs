/*
 * Serializable description of one level: its scene and display name, the LevelParams key that
 * identifies it, its saved progress in LevelPrefs, and one objective for each star rating.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelData
{
	public string displayName;
	public string sceneName;
	public bool unlockedByDefault = false;
	
    [SerializeField]
	public LevelParams levelParams;
	
    [SerializeField]
	public LevelPrefs levelPrefs;
	
	public List<RewardData> rewards;
	public LevelRequirements objective1Star;
	public LevelRequirements objective2Star;
	public LevelRequirements objective3Star;
	
	public string startLevelText;
	
	public float maxTime;
	
	public bool canContinueAfterCompletion = false;
	
}

[System.Serializable]
public class LevelPrefs
{
	/// <summary>
	/// Progress flags and counters filled from PrefsKeys.loadLevelData and updated by
	/// LevelStatsManager as the level is played.
	/// </summary>
	public bool initialized = false;
	public bool unlocked = false;
	public bool purchased = false;
	public bool played = false;
	public bool completed = false;
	
	/// <summary>
	/// Whole seconds counted from DateTime ticks, as stamped by LevelStatsManager.startLevelStats.
	/// </summary>
	public long lastPlayedTime;
	
	public int record;
	public int stars;
	
	public int timesPlayed;
	public int timesSucceeded;
	public int timesFailed;
	
	/// <summary>
	/// totalTime is scaled game time (Time.time) and totalRealTime is unscaled time, so the two
	/// differ when the time scale changes.
	/// </summary>
	public float totalTime;
	public float totalRealTime;
}

[System.Serializable]
public class LevelRequirements
{
	public enum Objective
	{
		Complete,
		Kill,
		SurviveTime,
		MaxShots,
		Boss,
	}
	
	public Objective type;
	/// <summary>
	/// Meaning depends on type, for example a kill count or a number of seconds.
	/// </summary>
	public int value;
	public string customRequrementsText = string.Empty;
}
