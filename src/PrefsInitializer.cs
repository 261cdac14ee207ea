using UnityEngine;

/// <summary>
/// Initializes the main prefs through an optional MainPrefsInitializer, then each level's keys
/// using its unlockedByDefault flag. Finally it reloads all level prefs into Levels.
/// </summary>
public class PrefsInitializer : MonoBehaviour
{
	public MainPrefsInitializer mainPrefsInitializer;
	
	public void initializeAll()
	{
		if(mainPrefsInitializer != null)
		{
			mainPrefsInitializer.initializeAll();
		}
			
		
		
		initializeLevels();
	}
	
	public void initializeLevels()
	{
		int z = Levels.Instance.levels.Count;
		
		// With no levels, the method returns before any reload, so the active index is not
		// restored.
		if(z < 1) return;
		
		for(int i = 0; i < z; i++)
		{
			PrefsKeys.initializeLevel(Levels.Instance.levels[i].levelParams, Levels.Instance.levels[i].unlockedByDefault);
		}
		
		Levels.Instance.loadDataFromPrefs();
	}
}
