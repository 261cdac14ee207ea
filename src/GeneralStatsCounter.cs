/*
 * Keeps app-wide usage counters in a persistent singleton and passes every increment to
 * PrefsKeysMain. StartStatsCounter counts a launch and opens a span of active time measured with
 * Time.realtimeSinceStartup. Unity's pause, resume and quit callbacks fold the open span into
 * total active time. Resuming reopens the span, counts an activation and restores audio. Each
 * scene load is counted and reported to AnalyticsController.
 */
using UnityEngine;

public class GeneralStatsCounter : MonoBehaviour
{
	private static GeneralStatsCounter instance;
	public static GeneralStatsCounter Instance
	{
		// Reuses an object named "GeneralStatsCounter" or creates one, adding the component if
		// missing. DontDestroyOnLoad keeps the counters alive across scene loads.
		get
		{
			if(instance == null)
			{
				GameObject g = GameObject.Find("GeneralStatsCounter");
				
				if(g != null) {
					DontDestroyOnLoad(g);
					instance = g.GetComponent<GeneralStatsCounter>();
					
					if(instance == null) {
						instance = g.AddComponent<GeneralStatsCounter>();
					}
				} else {
					g = new GameObject("GeneralStatsCounter");
					DontDestroyOnLoad(g);
					instance = g.AddComponent<GeneralStatsCounter>();
				}
			}
			return instance;
		}
	}
	
	public void StartStatsCounter()
	{
		PrefsKeysMain.addLaunchCnt(1);
		timeStarted = Time.realtimeSinceStartup;
		isCountingTime = true;
	}
	
	public float timeStarted = 0;
	public bool isCountingTime = false;
	
	void OnLevelWasLoaded()
	{
		// Only counts once a singleton exists, so the load is counted once even if several copies
		// of this component receive the callback.
		if(instance != null)
		{
			instance.addTotalScenesLoaded(1);
		}
		AnalyticsController.reportSceneLaunched(Application.loadedLevelName);
	}
	
	/// <summary>
	/// Adds the elapsed span and moves the start to now, so the same seconds are never added twice.
	/// For example, a start at 10.0 and a call at 25.5 add 15.5 and set the start to 25.5.
	/// </summary>
	void saveTimeActive()
	{
		addTotalTimeActive(Time.realtimeSinceStartup - timeStarted);
		timeStarted = Time.realtimeSinceStartup;
	}
	
	void startTimeActive()
	{
		timeStarted = Time.realtimeSinceStartup;
		isCountingTime = true;
	}
	
	void OnApplicationPause(bool pause)
	{
		// Pausing saves the open span and stops counting, so time spent in the background is not
		// added on resume.
		if(pause == true)
		{
			if(isCountingTime == true)
			{
				saveTimeActive();
			}
			isCountingTime = false;
		}
		else
		{
			// Resuming first saves any span still open, then restarts the clock from now.
			if(isCountingTime == true)
			{
				saveTimeActive();
			}
			startTimeActive();
			Instance.addTotalAppActivations(1);
			
			reenableSound();
			// Sound is restored at once and again three seconds later. Invoke finds the method by
			// name, so renaming reenableSound breaks the delayed call without any compile error.
			this.Invoke("reenableSound", 3.0f);
		}
	}
	
	void OnApplicationQuit()
	{
		// Saves the open span on quit; a pause has already saved its span.
		if(isCountingTime == true)
		{
			saveTimeActive();
		}
	}
	
	void OnApplicationFocus(bool focus)
	{
		if(focus == true)
		{
			reenableSound();
		}
	}
	
	void reenableSound()
	{
		AudioListener.pause = false;
		AudioListener.volume = 1.0f;
	}
	
	public void addLoadedLevelCount(int cnt)
	{
		PrefsKeysMain.addLevelsLoaded(cnt);
	}
	
	public void addFailedLevelCount(int cnt)
	{
		PrefsKeysMain.addLevelsFailed(cnt);
	}
	
	public void addSucceededLevelCount(int cnt)
	{
		PrefsKeysMain.addLevelsSucceeded(cnt);
	}
	
	public void addLaunchCount(int cnt)
	{
		PrefsKeysMain.addLaunchCnt(cnt);
	}
	
	public void addTotalTimePlayed(float timeToAdd)
	{
		PrefsKeysMain.addTotalTimePlayed(timeToAdd);
	}
	
	public void addTotalRealTimePlayed(float timeToAdd)
	{
		PrefsKeysMain.addTotalRealTimePlayed(timeToAdd);
	}
	
	public void addTotalTimeActive(float timeToAdd)
	{
		PrefsKeysMain.addTotalTimeAppActive(timeToAdd);
	}
	
	public void addTotalScenesLoaded(int cnt)
	{
		PrefsKeysMain.addScenesLoaded(cnt);
	}
	
	public void addTotalAppActivations(int cnt)
	{
		PrefsKeysMain.addTotalAppActiveCnt(cnt);
	}
}
