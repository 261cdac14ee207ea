/*
 * Owns the list of level definitions and tracks the active one by its index. Most lookups go
 * through getLevelIndex, which matches on type, number and partNumber. Saved progress is copied
 * from PrefsKeys into each LevelData's levelPrefs by the loadLevelData and loadDataFromPrefs
 * methods. loadLevel records the selection and either opens the loading scene or loads the level's
 * scene directly. Unlock chains are traced by scanning every level's rewards for a Level reward
 * that points at the target.
 */
using UnityEngine;
using System.Collections.Generic;

public class Levels : MonoBehaviour
{
	private static Levels instance;
	public static Levels Instance
	{
		get
		{
			// Only looks up an existing object named "Levels" and never creates one, so Instance
			// is null when the scene has no such object.
			if(instance == null)
			{
				GameObject g = GameObject.Find("Levels");
				
				
				if(g != null) {
					DontDestroyOnLoad(g);
					instance = g.GetComponent<Levels>();
					
					if(instance == null) {
						instance = g.AddComponent<Levels>();
					}
				}
			}
			return instance;
		}
	}
	
	public List<LevelData> levels;
	
	public bool isLevelActive = false;
	
	/// <summary>
	/// -1 means no level is active. getActiveLevelData and getActiveLevel then return fresh
	/// defaults.
	/// </summary>
	public int activeLevelIndex = -1;
	
	public void unloadLevel()
	{
		// Needs a valid activeLevelIndex, because the list is indexed directly.
		PrefsKeys.setLevelPreviousPlayed(levels[activeLevelIndex].levelParams);
		
		isLevelActive = false;
	}
	
	public void loadLevel(LevelParams levelParams, bool useLoadingScene)
	{
		// Any level that is still active is unloaded first, so its params are stored as the
		// previously played level.
		if(isLevelActive == true)
		{
			SoundManager . StopMusic ();
			unloadLevel();
		}
		PrefsKeys.setLevelSelected(levelParams);
		// Set before either load path. With the loading scene, the selected level's scene can be
		// resolved afterwards through actualLoadSelectedLevel or getSelectedLevelScene.
		activeLevelIndex = getLevelIndex(levelParams);
		
		isLevelActive = true;
		if(useLoadingScene == true)
		{
			
			Application.LoadLevel(SceneManager.loading);
		}
		else
		{
			actualLoadSelectedLevel();
		}
	}
	
	public void actualLoadLevel(LevelParams levelParams)
	{
		Application . LoadLevel (Instance.levels[getLevelIndex(levelParams)].sceneName);
	}
	
	public void actualLoadSelectedLevel()
	{
		Application . LoadLevel (Instance.levels[activeLevelIndex].sceneName);
	}
	
	public string getSelectedLevelScene()
	{
		return Instance.levels[activeLevelIndex].sceneName;
	}
	
	
	public string getLevelScene(LevelParams levelParams)
	{
		int i = getLevelIndex(levelParams);
		if(i >= 0 && i < Instance.levels.Count)
		{
			return Instance.levels[i].sceneName;
		}
		else
		{
			// Unknown params return the literal "error" in place of a scene name.
			return "error";
		}
	}
	
	public int getLevelIndex(LevelParams levelParams)
	{
		int a = levels.Count;
		
		for(int i = 0; i < a; i++)
		{
			// Compares the three fields by value, so a newly built LevelParams finds the matching
			// entry. Returns the first match, or -1 when there is none.
			if(levelParams.partNumber == levels[i].levelParams.partNumber && levelParams.type == levels[i].levelParams.type && levelParams.number == levels[i].levelParams.number)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	public LevelData getActiveLevelData()
	{
		if(activeLevelIndex >= 0)
		{
			return levels[activeLevelIndex];
		}
		return new LevelData();
	}
	
	public LevelParams getActiveLevel()
	{
		if(activeLevelIndex >= 0)
		{
			return levels[activeLevelIndex].levelParams;
		}
		return new LevelParams(PrefsKeys.LevelType.FirstChapter, 1, 0);
	}
	
	public void loadLevelData(LevelParams levelParams)
	{
		int a = getLevelIndex(levelParams);
		
		loadLevelData(a);
	}
	
	public void loadActiveLevelData()
	{
		loadLevelData(activeLevelIndex);
	}
	
	public void loadLevelData(int levelIndex)
	{
		// An out-of-range index, including the -1 from an unmatched lookup, logs an error and
		// leaves all prefs untouched.
		if(levelIndex >= levels.Count || levelIndex < 0)
		{
			Debug.LogError("Levels.loadLevelData  : levels index is out of range");
			return;
		}
		else
		{
			levels[levelIndex].levelPrefs = PrefsKeys.loadLevelData(levels[levelIndex].levelParams);
			return;
		}
	}

	public LevelData getLevelData(LevelParams level)
	{
		int i = getLevelIndex(level);
		
		// An unknown level returns a new empty LevelData, not null.
		LevelData tmp = new LevelData();
		if(i >= 0 && i < levels.Count)
		{
			tmp = levels[i];
		}
		return tmp;
	}
	
	public LevelPrefs getLevelPrefs(LevelParams level)
	{
		int i = getLevelIndex(level);
		
		LevelPrefs tmp = new LevelPrefs();
		if(i >= 0 && i < levels.Count)
		{
			tmp = levels[i].levelPrefs;
		}
		return tmp;
	}

	public void loadDataFromPrefs()
	{
		int a = levels.Count;
		for(int i = 0; i < a; i++)
		{
				levels[i].levelPrefs = PrefsKeys.loadLevelData(levels[i].levelParams);
		}
		
		LevelParams selected = PrefsKeys.getLevelSelected();
		
		// Restores the active index from the saved selection. It becomes -1 if that selection
		// matches no entry.
		activeLevelIndex = getLevelIndex(selected);
	}
	
	public void loadDataFromPrefs(LevelParams level)
	{
		int i = getLevelIndex(level);
		if(i >= 0 && i < levels.Count)
		{
			levels[i].levelPrefs = PrefsKeys.loadLevelData(levels[i].levelParams);
		}
		else
		{
			Debug.LogWarning("Levels, loadLevelFromPrefs(), level ["+i+"] < 0 or >= levels.Count!");
		}
	}
	
	public LevelRequirements getLevelRequiremens(LevelParams level)
	{
		int i = getLevelIndex(level);
		
		if(i >= 0 && i < levels.Count)
		{
			return levels[i].objective1Star;
		}
		else
		{
			Debug.LogWarning("Levels, getLevelRequirements(), level ["+i+"] < 0 or >= levels.Count!");
			// Falls back to the first level's objective, which needs at least one level in the
			// list.
			return levels[0].objective1Star;
		}
	}
	
	public LevelRequirements getActiveLevelRequirements()
	{
		if(activeLevelIndex >= 0 && activeLevelIndex < levels.Count)
		{
			return levels[activeLevelIndex].objective1Star;
		}
		else
		{
			Debug.LogWarning("Levels, getLevelRequirements(), level ["+activeLevelIndex+"] < 0 or >= levels.Count!");
			return levels[0].objective1Star;
		}
	}
	
	
	/// <summary>
	/// The first matching Level reward wins. The out value then holds the level that owns the
	/// reward, not the target. When false is returned, it holds the target itself with 0 points and
	/// 0 stars.
	/// </summary>
	public bool findUnlockRequirements(LevelParams levelToUnlock, out LevelUnlockRequirments unlockRequirements)
	{
		unlockRequirements = new LevelUnlockRequirments(levelToUnlock, 0, 0);
		
		if(levels == null)
		{
			return false;
		}
		int a = levels.Count;
		
		if(levels.Count < 1)
		{
			return false;
		}
		
		for(int i = 0; i < a; i++)
		{
			if(levels[i].rewards != null && levels[i].rewards.Count > 0)
			{
				foreach(RewardData d in levels[i].rewards)
				{
					if(d.type == RewardData.RewardType.Level && d.levelParams.type == levelToUnlock.type && d.levelParams.number == levelToUnlock.number && d.levelParams.partNumber == levelToUnlock.partNumber)
					{
						unlockRequirements.stars = d.starsToUnlock;
						unlockRequirements.points = d.pointsToUnlock;
						unlockRequirements.level = levels[i].levelParams;
						return true;
					}
				}
			}
		}
		return false;
	}
	
	public LevelData findLevelRequiredToPlayThisLevel(LevelParams levelToPlay)
	{
		// Allows at most 13 lookups, with the budget running from 12 down to 0.
		return findLevelRequiredToPlayThisLevel(levelToPlay, 12);
	}
	/// <summary>
	/// Walks backwards along unlock rewards until it reaches an unlocked level. For example, if C
	/// is unlocked by a reward in B and B by a reward in A, the walk returns B's data when B is
	/// unlocked and otherwise checks A. When no reward is found, result.level is the target itself,
	/// so the walk repeats on that level until the budget runs out and then returns null, unless
	/// that level is unlocked.
	/// </summary>
	private LevelData findLevelRequiredToPlayThisLevel(LevelParams levelToPlay, int maxRecursions)
	{
		if(maxRecursions >= 0)
		{
			LevelUnlockRequirments result;
			findUnlockRequirements(levelToPlay, out result);
			
			LevelPrefs pref = getLevelPrefs(result.level);
			
			if(pref.unlocked == true)
			{
					maxRecursions = 0;
				
				return getLevelData(result.level);
					
				
			}
			else
			{
				maxRecursions--;
				return findLevelRequiredToPlayThisLevel(result.level, maxRecursions);
			}
		}
		
		return null;
	}
}

[System.Serializable]
public class LevelParams
{
	public PrefsKeys.LevelType type = PrefsKeys.LevelType.FirstChapter;
	public int number = 0;
	public int partNumber = 0;
	
	/// <summary>
	/// floorNr is stored as partNumber.
	/// </summary>
	public LevelParams(PrefsKeys.LevelType  typ, int nr, int floorNr)
    {
        type = typ;
        number = nr;
        partNumber = floorNr;
    }

	public LevelParams(PrefsKeys.LevelType  typ, int nr)
    {
        type = typ;
        number = nr;
        partNumber = 0;
    }
	
	/// <summary>
	/// For example, FirstChapter with number 3 and partNumber 0 gives "FirstChapter_3_0".
	/// </summary>
	public string makeString()
	{
		return type.ToString() + "_" + number + "_" + partNumber;
	}
}
