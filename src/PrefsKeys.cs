/*
 * Maps game progress onto flat key strings and stores it through SimpleCrypt: per-level records,
 * per-item flags keyed by StuffType and number, the selected and previously played level, selected
 * items, and spawn counters. Every key is a head string plus a suffix, so a getter must rebuild
 * the same head its setter used. Booleans are stored as ints, and only exactly 1 reads back as
 * true. initializeLevel and initializeStuff write their data once and put a marker key last. They
 * skip all writes while that marker exists, and loadLevelData leaves its result untouched until
 * the marker is present.
 */
using UnityEngine;
using System;

/// <summary>
/// Serializable record of one item's flags, keyed by type and number. Neither constructor sets id,
/// so it stays null, and the empty constructor leaves every field at its default.
/// </summary>
[Serializable]
public class StuffParams {
	public PrefsKeys.StuffType type;
	public int number;
	public bool visible;
	public bool unlocked;
	public bool purchased;
	public bool used;
	public string id;
	
	public StuffParams() {
		
	}
	
	/// <summary>
	/// The arguments run visible, unlocked, purchased, used, which is not the order the fields are
	/// declared in, so positional calls must follow this parameter list.
	/// </summary>
	public StuffParams(PrefsKeys.StuffType typ, int nr, bool isVisible, bool isUnlocked, bool wasPurchased, bool wasUsed) {
		type = typ;
		number = nr;
		visible = isVisible;
		used = wasUsed;
		purchased = wasPurchased;
		unlocked = isUnlocked;
	}
}

public static class PrefsKeys {
	/// <summary>
	/// Prefix for the selected-item index. The StuffType name is appended, so Hat gives
	/// selectedStuff_Hat.
	/// </summary>
	public static string selectedStuffBase = "selectedStuff_"; //+ StuffType
	
	/// <summary>
	/// Base keys for the two remembered levels. getLevelFromBaseKey and setLevelFromBaseKey append
	/// the sub-key suffixes below to them.
	/// </summary>
	public static string levelSelected = "levelSelected";
	
	public static string levelPreviousPlayed = "levelPrevious";
	
	/// <summary>
	/// Suffixes appended to a remembered-level base key to store the chosen level's type name, part
	/// number and level number separately.
	/// </summary>
	private static string levelSub_type = "Chapter"; // первый или второй
	private static string levelSub_floor = "part"; // первый или второй
	private static string levelSub_number = "Number"; // номер уровня
	
	/// <summary>
	/// Per-level suffixes appended after the head from getLevelMainKey. getLevelKey maps each
	/// LevelKey to one of them.
	/// </summary>
	private static string level_Initialized = "_initialized";//есть 0/1
	
	private static string level_Unlocked = "_unlocked";//есть 0/1
	private static string level_purchased = "_purchased";//есть 0/1
	private static string level_Played = "_played";//есть 0/1
	private static string level_Completed = "_completed";//есть 0/1
	private static string level_LastPlayedTime = "_lastPlayed";//есть
	private static string level_record = "_record";//есть
	private static string level_stars = " _stars";//есть
	private static string level_timesPlayed = "_playedCnt";//есть
	private static string level_timesCompleted = "_completedCnt";
	private static string level_timesFailed = "_failedCnt";
	private static string level_totalTime = "_totalTimePlayed";//есть
	private static string level_totalRealTime = "_totalRealTimePlayed";//есть
	
	/// <summary>
	/// Per-item suffixes appended after the head from getStuffMainKey. Some share text with the
	/// level suffixes, but the heads differ: level heads start with level_ and item heads with a
	/// StuffType name.
	/// </summary>
	private static string stuff_visible = "_visible";
	private static string stuff_unlocked = "_unlocked";
	private static string stuff_purchased = "_purchased";
	private static string stuff_used = "_used";
	private static string stuff_initialized = "_initialized";

	/// <summary>
	/// A spawn counter key is spawnBase, then spawnCount or spawnEvent, then the spawn id, with the
	/// level head optionally appended to the id.
	/// </summary>
	public static string spawnBase = "spawn_";
	public static string spawnCount = "count_";
	public static string spawnEvent  = "event_";

	public enum StuffType {
		Cat,
		Glasses,
		Shoes,
		Hat,
		Collar,
		Character
	}
	
	public enum StuffKey {
		Visible,
		Unlocked,
		Purchased,
		Used,
		Initialized,
	}
	public enum LevelType {
		FirstChapter,
		SecondChapter,
	}
	
	public enum LevelKey {
		Unlocked,
		Played,
		LastPlayedTime,
		Stars,
		Record,
		TotalPlayedCnt,
		TotalTimePlayed,
		TotalRealTimePlayed,
		Initialized,
		Purchased,
		Completed,
		TotalFailedCount,
		TotalCompletedCount,
	}
	
	#region level
	/// <summary>
	/// Builds the head shared by all keys of one level, with no separator between the type name and
	/// the number: SecondChapter, 2, 1 gives level_SecondChapter2_1.
	/// </summary>
	public static string getLevelMainKey(LevelType type, int number, int partNumber) {
		string result = "level_";
		result += type.ToString();
		result += number.ToString();
		result += "_";
		result += partNumber.ToString();

		return result;
	}
	
	/// <summary>
	/// Appends the suffix for keyType to the level head, so Record on SecondChapter 2 part 1 gives
	/// level_SecondChapter2_1_record. Each LevelKey member has a case, and a value outside the enum
	/// returns the bare head.
	/// </summary>
	public static string getLevelKey(LevelType type, int number, int partNumber, LevelKey keyType) {
		string key = getLevelMainKey(type, number, partNumber);
		
		switch (keyType) {
			case LevelKey.LastPlayedTime:
				key += level_LastPlayedTime;
				break; 
			case LevelKey.Played:
				key += level_Played;
				break;
			case LevelKey.Record:
				key += level_record;
				break;
			case LevelKey.Stars:
				key += level_stars;
				break;
			case LevelKey.TotalPlayedCnt:
				key += level_timesPlayed;
				break;
			case LevelKey.TotalFailedCount:
				key += level_timesFailed;
				break;
				case LevelKey.TotalCompletedCount:
				key += level_timesCompleted;
				break;
			case LevelKey.TotalTimePlayed:
				key += level_totalTime;
				break;
			case LevelKey.TotalRealTimePlayed:
				key += level_totalRealTime;
				break;
			case LevelKey.Unlocked:
				key += level_Unlocked;
				break;
			case LevelKey.Initialized:
				key += level_Initialized;
				break;
			case LevelKey.Purchased:
				key += level_purchased;
				break;
			case LevelKey.Completed:
				key += level_Completed;
				break;
		}                    
		
		return key;
	}
	
	/// <summary>
	/// Reads every stored field of a level into a new LevelPrefs. If the initialized marker is
	/// absent, nothing is read and the result is returned as its constructor left it.
	/// </summary>
	public static LevelPrefs loadLevelData(LevelParams level) {
		LevelPrefs result = new LevelPrefs();
		
		string head = getLevelMainKey(level.type, level.number, level.partNumber);
		
		//if not initialized
		if (!SimpleCrypt.HasKey(head + level_Initialized)) {
			return result;
			//если leve не инициализирован - то ничего не менять
		}
		
		
		//else If Something IS HERE- so, return a result !!!
		
		if (SimpleCrypt.GetInt(head + level_Initialized, 0) == 1) {
			// Each flag is true only when the stored int is exactly 1, and a missing key reads as
			// 0, which is false.
			result.initialized = true;
		} else {
			result.initialized = false;
		}
		
		if (SimpleCrypt.GetInt(head + level_Unlocked, 0) == 1) {
			result.unlocked = true;
		} else {
			result.unlocked = false;
		}
		
		if (SimpleCrypt.GetInt(head + level_Played, 0) == 1) {
			result.played = true;
		} else {
			result.played = false;
		}
		
		if (SimpleCrypt.GetInt(head + level_purchased, 0) == 1) {
			result.purchased = true;
		} else {
			result.purchased = false;
		}

		if (SimpleCrypt.GetInt(head + level_Completed, 0) == 1) {
			result.completed = true;
		} else {
			result.completed = false;
		}

		// The last played time is stored as a string and parsed to a long, so a stored value that
		// is not a whole number makes Convert.ToInt64 throw. A missing key parses the default "0".
		result.lastPlayedTime = Convert.ToInt64(SimpleCrypt.GetString(head + level_LastPlayedTime, "0"));
		
		result.record = SimpleCrypt.GetInt(head + level_record, 0);
		
		result.stars = SimpleCrypt.GetInt(head + level_stars, 0);
		result.timesPlayed = SimpleCrypt.GetInt(head + level_timesPlayed, 0);
		result.timesFailed = SimpleCrypt.GetInt(head + level_timesFailed, 0);
		result.timesSucceeded = SimpleCrypt.GetInt(head + level_timesCompleted, 0);
		result.totalTime = SimpleCrypt.GetFloat(head + level_totalTime, 0);
		result.totalRealTime = SimpleCrypt.GetFloat(head + level_totalRealTime, 0);
	
		return result;
	}
	
	/// <summary>
	/// Each typed accessor resolves the level's key through getLevelKey and passes it, with the
	/// value or default, to the matching SimpleCrypt call. Overloads without a default leave the
	/// fallback to SimpleCrypt.
	/// </summary>
	public static int getLevelKeyInt(LevelParams level, LevelKey keyType, int defaultValue) {
		string key = getLevelKey(level.type, level.number, level.partNumber, keyType);
		return SimpleCrypt.GetInt(key, defaultValue);
	}
	
	public static void setLevelKeyInt(LevelParams level, LevelKey keyType, int value) {
		string key = getLevelKey(level.type, level.number, level.partNumber, keyType);
		SimpleCrypt.SetInt(key, value);
	}
	
	public static int getLevelKeyInt(LevelParams level, LevelKey keyType) {
		string key = getLevelKey(level.type, level.number, level.partNumber, keyType);
		return SimpleCrypt.GetInt(key);
	}
	
	
	public static string getLevelKeyString(LevelParams level, LevelKey keyType, string defaultValue) {
		string key = getLevelKey(level.type, level.number, level.partNumber, keyType);
		return SimpleCrypt.GetString(key, defaultValue);
	}
	
	public static void setLevelKeyString(LevelParams level, LevelKey keyType, string value) {
		string key = getLevelKey(level.type, level.number, level.partNumber, keyType);
		SimpleCrypt.SetString(key, value);
	}
	
	public static string getLevelKeyString(LevelParams level, LevelKey keyType) {
		string key = getLevelKey(level.type, level.number, level.partNumber, keyType);
		return SimpleCrypt.GetString(key);
	}
	
	/// <summary>
	/// The default is mapped to 1 or 0 so that a missing key yields it. After that only a stored 1
	/// counts as true, so a stored 2 reads as false.
	/// </summary>
	public static bool getLevelKeyBool(LevelParams level, LevelKey keyType, bool defaultValue) {
		string key = getLevelKey(level.type, level.number, level.partNumber, keyType);
		int intValue = 0;
		if (defaultValue) {
			intValue = 1;
		}
		if (SimpleCrypt.GetInt(key, intValue) == 1) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Writes 1 or 0, the encoding that getLevelKeyBool and loadLevelData read back.
	/// </summary>
	public static void setLevelKeyBool(LevelParams level, LevelKey keyType, bool value) {
		string key = getLevelKey(level.type, level.number, level.partNumber, keyType);
		if (value) {
			SimpleCrypt.SetInt(key, 1);
		} else {
			SimpleCrypt.SetInt(key, 0);
		}
	}
	
	/// <summary>
	/// A missing key reads as false here.
	/// </summary>
	public static bool getLevelKeyBool(LevelParams level, LevelKey keyType) {
		return getLevelKeyBool(level, keyType, false);
	}

	public static float getLevelKeyFloat(LevelParams level, LevelKey keyType, float defaultValue) {
		string key = getLevelKey(level.type, level.number, level.partNumber, keyType);
		return SimpleCrypt.GetFloat(key, defaultValue);
	}
	
	public static void setLevelKeyFloat(LevelParams level, LevelKey keyType, float value) {
		string key = getLevelKey(level.type, level.number, level.partNumber, keyType);
		SimpleCrypt.SetFloat(key, value);
	}
	
	public static float getLevelKeyFloat(LevelParams level, LevelKey keyType) {
		string key = getLevelKey(level.type, level.number, level.partNumber, keyType);
		return SimpleCrypt.GetFloat(key);
	}
	
	public static void initializeLevel(LevelParams level, bool isUnlocked) {
		initializeLevel(level.type, level.number, level.partNumber, isUnlocked);
	}
	
	/// <summary>
	/// Writes every field of a level once. If the initialized marker exists it returns without
	/// writing, so a later call never resets progress or the unlocked flag.
	/// </summary>
	public static void initializeLevel(LevelType type, int number, int partNumber, bool isUnlocked) {
		string head = getLevelMainKey(type, number, partNumber);
		//мини таблица для каждого уровня.
		
		if (SimpleCrypt.HasKey(head + level_Initialized)) {
			//if already initialized, so nothing is changed NOW!
			//else initialize and save to crypt below
			return;
		}
		
		if (isUnlocked) {
			SimpleCrypt.SetInt(head + level_Unlocked, 1);
		} else {
			SimpleCrypt.SetInt(head + level_Unlocked, 0);
		}
	
		SimpleCrypt.SetFloat(head + level_totalTime, 0);
		SimpleCrypt.SetFloat(head + level_totalRealTime, 0);
		SimpleCrypt.SetInt(head + level_timesPlayed, 0);
		SimpleCrypt.SetInt(head + level_timesCompleted, 0);
		SimpleCrypt.SetInt(head + level_timesFailed, 0);
		SimpleCrypt.SetInt(head + level_stars, 0);
		SimpleCrypt.SetInt(head + level_record, 0);
		SimpleCrypt.SetInt(head + level_purchased, 0);
		SimpleCrypt.SetInt(head + level_Played, 0);
		SimpleCrypt.SetInt(head + level_Completed, 0);
		// Stored as a string to match the parse in loadLevelData.
		SimpleCrypt.SetString(head + level_LastPlayedTime, "0");
		
		
		// Written last, so if the writes above stop partway, the marker is still absent and the
		// next call writes the whole level again.
		SimpleCrypt.SetInt(head + level_Initialized, 1);
	}
	#endregion
	
	
	#region levelSelected
	/// <summary>
	/// The setLevelSelected and setLevelPreviousPlayed overloads store a level under their own base
	/// key through setLevelFromBaseKey, and the matching getters rebuild it with
	/// getLevelFromBaseKey.
	/// </summary>
	public static void setLevelSelected(LevelType type, int number, int partNumber) {
		setLevelFromBaseKey(PrefsKeys.levelSelected, type, number, partNumber);
	}
	
	public static void setLevelSelected(LevelParams levelParams) {
		setLevelFromBaseKey(PrefsKeys.levelSelected, levelParams.type, levelParams.number, levelParams.partNumber);
	}
	
	public static LevelParams getLevelSelected() {
		return getLevelFromBaseKey(levelSelected);
	}
	
	public static void setLevelPreviousPlayed(LevelType type, int number, int partNumber) {
		setLevelFromBaseKey(PrefsKeys.levelPreviousPlayed, type, number, partNumber);
	}
	
	public static void setLevelPreviousPlayed(LevelParams levelParams) {
		setLevelFromBaseKey(PrefsKeys.levelPreviousPlayed, levelParams.type, levelParams.number, levelParams.partNumber);
	}

	public static LevelParams getLevelPreviousPlayed() {
		return getLevelFromBaseKey(levelPreviousPlayed);
	}
	#endregion
	
	#region levelHelpers
	/// <summary>
	/// returns level type, number and object number(in count of objects)
	/// </summary>
	private static LevelParams getLevelFromBaseKey(string baseKey) {
		// Missing values fall back to FirstChapter, level 0, part 0. Enum.Parse ignores case here
		// and throws if the stored string names no LevelType.
		string typeString = SimpleCrypt.GetString(baseKey + levelSub_type, "FirstChapter");
		
		LevelType type = (LevelType) Enum.Parse(typeof(LevelType), typeString, true);
		
		int number = SimpleCrypt.GetInt(baseKey + levelSub_number, 0);
		int partNumber = SimpleCrypt.GetInt(baseKey + levelSub_floor, 0);
		
		return new LevelParams(type, number, partNumber);
	}
	
	private static void setLevelFromBaseKey(string baseKey, LevelType type, int number, int partNumber) {
		// Also stores the full level head under the bare base key, but getLevelFromBaseKey reads
		// only the three sub-keys.
		SimpleCrypt.SetString(baseKey, getLevelMainKey(type, number, partNumber));
		SimpleCrypt.SetString(baseKey + levelSub_type, type.ToString());
		SimpleCrypt.SetInt(baseKey + levelSub_number, number);
		SimpleCrypt.SetInt(baseKey + levelSub_floor, partNumber);
	}
	
	private static void setLevelFromBaseKey(string baseKey, LevelParams level) {
		SimpleCrypt.SetString(baseKey, getLevelMainKey(level.type, level.number, level.partNumber));
		SimpleCrypt.SetString(baseKey + levelSub_type, level.type.ToString());
		SimpleCrypt.SetInt(baseKey + levelSub_number, level.number);
		SimpleCrypt.SetInt(baseKey + levelSub_floor, level.partNumber);
	}
	#endregion
	
	#region selectedStuff
	
	/// <summary>
	/// Selected item index per StuffType, stored as an int under selectedStuffBase plus the type
	/// name.
	/// </summary>
	public static int getSelectedStuff(StuffType type) {
		string key = selectedStuffBase;
		key += type.ToString();
		return SimpleCrypt.GetInt(key);
	}
	
	public static int getSelectedStuff(StuffType type, int defaultValue) {
		string key = selectedStuffBase;
		key += type.ToString();
		return SimpleCrypt.GetInt(key, defaultValue);
	}
	
	public static void setSelectedStuff(StuffType type, int value) {
		string key = selectedStuffBase;
		key += type.ToString();
		SimpleCrypt.SetInt(key, value);
	}
	#endregion
	
	#region stuff
	/// <summary>
	/// The item head is the type name, an underscore and the number, so Cat, 3 gives Cat_3.
	/// Suffixes from getStuffKey follow it.
	/// </summary>
	private static string getStuffMainKey(StuffType type, int number) {
		return type.ToString() + "_" + number;
	}
	
	/// <summary>
	/// Each StuffKey member has a case, and a value outside the enum returns the bare head.
	/// </summary>
	private static string getStuffKey(StuffType type, int number, StuffKey keyType) {
		string key = getStuffMainKey(type, number);
		
		switch (keyType) {
			case StuffKey.Purchased:
				key += stuff_purchased;
				break; 
			case StuffKey.Visible:
				key += stuff_visible;
				break;
			case StuffKey.Unlocked:
				key += stuff_unlocked;
				break;
			case StuffKey.Used:
				key += stuff_used;
				break;
			case StuffKey.Initialized:
				key += stuff_initialized;
				break;
		}                    
		
		return key;
	}
	
	/// <summary>
	/// Stores one flag as 1 or 0 without touching the initialized marker.
	/// </summary>
	public static void saveStuffKey(StuffType type, int number, StuffKey keyType, bool value) {
		string key = getStuffKey(type, number, keyType);
		
		if (value) {
			SimpleCrypt.SetInt(key, 1);
		} else { //значит false
			SimpleCrypt.SetInt(key, 0);
		}
	}
	
	/// <summary>
	/// Starts with all flags false and sets only those stored as exactly 1. It does not check the
	/// initialized marker, so an item that was never saved reads as all false.
	/// </summary>
	public static StuffParams getStuffParams(StuffType type, int number) {
		string head = getStuffMainKey(type, number);
		
		StuffParams result = new StuffParams(type, number, false, false, false, false);        

		// if visible is here - return true !!!
		if (SimpleCrypt.GetInt(head + stuff_visible, 0) == 1) {
			result.visible = true;
		}
		
		// if used is here - return true !!!
		if (SimpleCrypt.GetInt(head + stuff_used, 0) == 1) {
			result.used = true;
		}
		
		// if unlocked is here - return true !!!
		if (SimpleCrypt.GetInt(head + stuff_unlocked, 0) == 1) {
			result.unlocked = true;
		}
		
		// if purchased is here - return true !!!
		if (SimpleCrypt.GetInt(head + stuff_purchased, 0) == 1) {
			result.purchased = true;
		}
		
		return result;
	}
	
	/// <summary>
	/// Writes the four flags, but neither id nor the initialized marker.
	/// </summary>
	public static void saveStuff(StuffParams stuff) {
		string head = getStuffMainKey(stuff.type, stuff.number);
		
		if (stuff.visible) {
			SimpleCrypt.SetInt(head + stuff_visible, 1);
		} else {
			SimpleCrypt.SetInt(head + stuff_visible, 0);
		}
		
		if (stuff.used) {
			SimpleCrypt.SetInt(head + stuff_used, 1);
		} else {
			SimpleCrypt.SetInt(head + stuff_used, 0);
		}
		
		if (stuff.purchased) {
			SimpleCrypt.SetInt(head + stuff_purchased, 1);
		} else {
			SimpleCrypt.SetInt(head + stuff_purchased, 0);
		}
		
		if (stuff.unlocked) {
			SimpleCrypt.SetInt(head + stuff_unlocked, 1);
		} else {
			SimpleCrypt.SetInt(head + stuff_unlocked, 0);
		}
	}
	
	/// <summary>
	/// Saves the given defaults only when the initialized marker is absent, then writes the marker,
	/// so later calls keep whatever flags have been stored since.
	/// </summary>
	public static void initializeStuff(StuffParams stuff) {
		string head = getStuffMainKey(stuff.type, stuff.number);

		if (SimpleCrypt.HasKey(head + stuff_initialized)) {
			return;
		}
		
		saveStuff(stuff);
		
		SimpleCrypt.SetInt(head + stuff_initialized, 1);
	}
	
	/// <summary>
	/// Same rule as getStuffParams: only 1 means true, and a missing key reads as false.
	/// </summary>
	public static bool getStuffParam(StuffType type, int number, StuffKey keyType) {
		string key = getStuffKey(type, number, keyType);
		
		int value = SimpleCrypt.GetInt(key, 0);
		if (value == 1) {
			return true;
		} else {
			return false;
		}
	}
	#endregion
	
	#region spawnCount
	/// <summary>
	/// Without a level, the key is spawn_count_ plus the id.
	/// </summary>
	public static int getSpawnCount(string spawnID, int defaultValue) {
		string key = spawnBase + spawnCount + spawnID;
		
		return SimpleCrypt.GetInt(key, defaultValue);
	}
	
	/// <summary>
	/// The level head is appended to the id, so spawn id boss on FirstChapter 1 part 0 uses
	/// spawn_count_bosslevel_FirstChapter1_0, a value separate from the level-free key.
	/// </summary>
	public static int getSpawnCount(string spawnID, int defaultValue, LevelParams level) {
		spawnID += getLevelMainKey(level.type, level.number, level.partNumber);
		string key = spawnBase + spawnCount + spawnID;
		
		return SimpleCrypt.GetInt(key, defaultValue);
	}
	
	public static void setSpawnCount(string spawnID, int value) {
		string key = spawnBase + spawnCount + spawnID;
		
		SimpleCrypt.SetInt(key, value);
	}
	
	public static void setSpawnCount(string spawnID, int value, LevelParams level) {
		spawnID += getLevelMainKey(level.type, level.number, level.partNumber);
		string key = spawnBase + spawnCount + spawnID;

		SimpleCrypt.SetInt(key, value);
	}

	/// <summary>
	/// Reads, adds and writes back. A missing key counts from 0, so a first increase of 3 stores 3,
	/// and the sum is plain int addition.
	/// </summary>
	public static void increaseSpawnCount(string spawnID, int increaseValue, LevelParams level) {
		spawnID += getLevelMainKey(level.type, level.number, level.partNumber);
		string key = spawnBase + spawnCount + spawnID;
		
		int value = SimpleCrypt.GetInt(key, 0);
		value += increaseValue;
		
		SimpleCrypt.SetInt(key, value);
	}
	
	public static void increaseSpawnCount(string spawnID, int increaseValue) {
		string key = spawnBase + spawnCount + spawnID;
		
		int value = SimpleCrypt.GetInt(key, 0);
		value += increaseValue;
		
		SimpleCrypt.SetInt(key, value);
	}
	#endregion

	#region spawnEvent
	/// <summary>
	/// Event counters mirror the spawn counters above but use the event_ segment, so the same id
	/// holds two independent values.
	/// </summary>
	public static int getSpawnEventCount(string spawnID, int defaultValue) {
		string key = spawnBase + spawnEvent + spawnID;
		
		return SimpleCrypt.GetInt(key, defaultValue);
	}
	
	public static int getSpawnEventCount(string spawnID, int defaultValue, LevelParams level) {
		spawnID += getLevelMainKey(level.type, level.number, level.partNumber);
		string key = spawnBase + spawnEvent + spawnID;
		
		return SimpleCrypt.GetInt(key, defaultValue);
	}
	
	public static void setSpawnEventCount(string spawnID, int value) {
		string key = spawnBase + spawnEvent + spawnID;
		
		SimpleCrypt.SetInt(key, value);
	}
	
	public static void setSpawnEventCount(string spawnID, int value, LevelParams level) {
		spawnID += getLevelMainKey(level.type, level.number, level.partNumber);
		string key = spawnBase + spawnEvent + spawnID;

		SimpleCrypt.SetInt(key, value);
	}
	
	/// <summary>
	/// Same read, add and write as increaseSpawnCount, starting from 0 when the key is missing.
	/// </summary>
	public static void increaseSpawnEventCount(string spawnID, int increaseValue, LevelParams level) {
		spawnID += getLevelMainKey(level.type, level.number, level.partNumber);
		string key = spawnBase + spawnEvent + spawnID;
		
		int value = SimpleCrypt.GetInt(key, 0);
		value += increaseValue;
		
		SimpleCrypt.SetInt(key, value);
	}
	
	public static void increaseSpawnEventCount(string spawnID, int increaseValue) {
		string key = spawnBase + spawnEvent + spawnID;
		
		int value = SimpleCrypt.GetInt(key, 0);
		value += increaseValue;
		
		SimpleCrypt.SetInt(key, value);
	}
	#endregion
}
