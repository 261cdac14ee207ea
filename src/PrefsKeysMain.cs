/*
 * Maps game settings, purchase flags and lifetime statistics to fixed string keys, and reads and
 * writes them through SimpleCrypt; the class keeps no state beyond the key strings. Booleans go in
 * as int 1 or 0 and come back true only when the stored value is exactly 1, so each getter's
 * default decides how a missing key reads. Add methods read the current value with a default of 0,
 * add the argument and write the sum back as a separate call. One-argument getters leave a missing
 * key's value to SimpleCrypt.
 */
using UnityEngine;

/// <summary>
/// This class contains key values values for SimpleCrypt class.
/// Use this class for getting\after saving some specific values.
/// </summary>
public static class PrefsKeysMain 
{
	/// <summary>
	/// Each string is the identifier a value is stored under, so changing one leaves data already
	/// saved under the old text unreadable; keep the text exactly as written. The fields are public
	/// and not readonly, and every accessor below reads them at call time.
	/// </summary>
	public static string isFirstLaunch = "pierwsze_uruchomienie";
	public static string lastVersion = "poprzedniaWersjaApki";
	public static string currentVersion = "aktualnaWersja";

	public static string lastLaunchTime = "lastLaunchTime";
	/// <summary>
	/// Holds the seconds string written by saveCurrentLaunchTime.
	/// </summary>
	public static string currentLaunchTime = "teroz";

	/// <summary>
	/// Stores version that is purchased by customer.
	/// 0 = free
	/// 1 = full
	/// No host-change-proof
	/// </summary>
	public static string fullVersion = "pelenWypas";
	/// <summary>
	/// Defined unlocking ADS support.
	/// 0 = off
	/// else = on
	/// </summary>
	public static string adsEnabled = "riklejmWlaczone";

	/// <summary>
	/// All the stats keys
	/// </summary>
	public static string launchCnt = "launch_cnt";
	/// <summary>
	/// Total seconds spend in all environments, excluding pauses
	/// </summary>
	public static string totalTimePlayed = "totalTimePlayed";
	/// <summary>
	/// Total seconds spend in all environments, including pauses
	/// </summary>
	public static string totalRealTimePlayed = "totalRealTimePlayed";
	public static string totalTimeApplicationActive = "totalTimeAppActive"; // in seconds
	public static string totalLevelsLoaded = "totalLevelsLoaded";
	public static string totalLevelsFailed = "totalLevelsFailed";
	public static string totalLevelsSucceeded = "totalLevelsSucceeded"; // both failed and suceeeded are not touchable
	public static string totalScenesLoaded = "totalScenessLoaded"; // includes main menu
	public static string totalApplicationActivations = "totalAppActivated";
	public static string totalGoldCollected = "totalGoldCollected";
	public static string totalGemsCollected = "totalGemsCollected";
	public static string totalGoldSpent = "totalGoldSpent";
	public static string totalGemsSpent = "totalGemsSpent";
	public static string totalGoldBought = "totalGoldBought";
	public static string totalGemsBought = "totalGemsBought";
	public static string successFBShares = "successFBShares";
	public static string rewardedFBShares = "rewardedFBShares";
	public static string successTwitterShares = "successTwitterShares";
	public static string rewardedTwitterShares = "rewardedTwitterShares";
	public static string nativeShareClicked = "nativeShareBtnCicked";
	public static string moreGamesClicked = "moreGamesClicked";
	/// <summary>
	/// Internal
	/// </summary>
	private static string lastMilestoneAchieved = "timeMilestoneAchieved";

	/// <summary>
	///  Keys for Game settings
	/// </summary>
	public static string defaultQuality = "defaultQuality";
	/// <summary>
	/// Separate from defaultQuality above: each key has its own accessors, and writing one never
	/// changes the other.
	/// </summary>
	public static string quality = "quality";
	/// <summary>
	/// Written both by setSoundOn and, as a side effect, by setSoundVolume.
	/// </summary>
	public static string soundOn = "dzwiekiGrajo";
	public static string musicOn = "MuzykaGra";
	public static string soundVolume = "soundVolume";
	public static string musicVolume = "musicVolume";
	public static string replaysOn = "replaysOn";
	public static string faceCamOn = "faceCamOn";
	public static string sensitivity = "sensitivity";
	public static string unlockAllLevels = "szystkoDostepne";
	/// <summary>
	/// Current spendable balance, kept apart from the totalGold statistics; setGold and addGold
	/// change only this key.
	/// </summary>
	public static string gold = "peeleny";
	public static string gems = "klejnotys";
	/// <summary>
	/// The flags from here on are stored as 1 or 0 by their setters below; the two rater counts
	/// hold plain ints.
	/// </summary>
	public static string notificationAsked = "notificationAsked";
	public static string raterAskedCount = "raterAskedCount";
	public static string raterAskedLastTimeLevelsCount = "raterAskedOnLevelCount";
	public static string raterClicked = "raterClicked";
	public static string tutorialFinieshed = "tutorialFinished";
	
	/* ------------------------------------------ IS GAME FIRST LAUNCH ------------------------------------*/
	
	public static void setFirstLaunch(bool isFirst){
		// Writes 1 for true and 0 for false, the same encoding every boolean setter here uses.
		if(isFirst)
			SimpleCrypt.SetInt(isFirstLaunch, 1);
		else SimpleCrypt.SetInt(isFirstLaunch, 0);
	}
	
	public static bool getFirstLaunch(){
		// Defaults to 1, unlike the other flags, so on a fresh install with nothing stored this
		// reads true until setFirstLaunch(false) writes 0.
		if(SimpleCrypt.GetInt(isFirstLaunch,1) == 1) return true;
		return false;
	}
	
	/* ----------------------------------------- IS GAME IN FULL VERSION ----------------------------------*/
	
	public static void setFullVersion(bool isFull){
		if(isFull)
			SimpleCrypt.SetInt(fullVersion, 1);
		else SimpleCrypt.SetInt(fullVersion, 0);
	}
	
	public static bool getFullVersion(){
		// A missing key reads as 0, so the game counts as the free version until
		// setFullVersion(true) stores 1; any stored value other than 1 also reads false.
		if(SimpleCrypt.GetInt(fullVersion,0) == 1) return true;
		return false;
	}
	
	/* ---------------------------------- CAN DISPLAY ADS ---------------------------------------------------*/
	
	public static void setAdsEnabled(bool isEnabled){
		if(isEnabled)
			SimpleCrypt.SetInt(adsEnabled, 1);
		else SimpleCrypt.SetInt(adsEnabled, 0);
	}
	
	public static bool getAdsEnabled(){
		// True only for a stored 1; a missing key (default 0) or any other number reads as off.
		if(SimpleCrypt.GetInt(adsEnabled,0) == 1) return true;
		return false;
	}
	
	/* ------------------------- CONFIG LAST VERSION ------------------------------------------------------- */
	
	public static void setLastVersion(int val){
		SimpleCrypt.SetInt(lastVersion, val);
	}
	
	public static int getLastVersion(){
		return SimpleCrypt.GetInt(lastVersion);
	}
	
	/// <summary>
	/// Passing a default that real versions can never take, such as -1, lets a caller tell a
	/// never-stored version from a stored one.
	/// </summary>
	public static int getLastVersion(int defaultVal){
		return SimpleCrypt.GetInt(lastVersion, defaultVal);
	}
	
	/* -------------------------- CONFIG CURRENT VERSION ---------------------------------------------------- */
	
	public static void setCurrentVersion(int val){
		// setCurrentVersion and setLastVersion write separate keys; nothing here copies one into
		// the other, so callers tracking an upgrade must move the value themselves.
		SimpleCrypt.SetInt(currentVersion, val);
	}
	
	public static int getCurrentVersion(){
		return SimpleCrypt.GetInt(currentVersion);
	}
	
	public static int getCurrentVersion(int defaultVal){
		return SimpleCrypt.GetInt(currentVersion, defaultVal);
	}

	/* -------------------------- CONFIG INTERNAL LAUNCH TIMES ---------------------------------------------------*/

	public static void saveCurrentLaunchTime(){
		// DateTime.Ticks counts 100-nanosecond units and TicksPerSecond is 10,000,000, so the long
		// division keeps whole seconds and drops the rest: 635,000,000,005,000,000 ticks gives
		// 63,500,000,000. DateTime.Now is local time, so the count shifts when the device's time
		// zone or clock changes.
		string rightNow = (System.DateTime.Now.Ticks/System.TimeSpan.TicksPerSecond).ToString();
		// The count is far above int.MaxValue (2,147,483,647), so it does not fit SetInt and goes
		// through SetString instead.
		SimpleCrypt.SetString(currentLaunchTime, rightNow);
	}

	public static void saveLastLaunchTime(string time){
		// Stores the given string unchanged, without parsing; passing getCurrentLaunchTime()
		// before the next saveCurrentLaunchTime keeps both keys in the same whole-second format.
		SimpleCrypt.SetString(lastLaunchTime, time);
	}

	public static string getCurrentLaunchTime(){
		// Returns text, so the caller must convert it to a number before comparing two launch
		// times.
		return SimpleCrypt.GetString(currentLaunchTime);
	}

	public static string getLastLaunchTime(){
		return SimpleCrypt.GetString (lastLaunchTime);
	}

	public static string getCurrentLaunchTime(string defaultVal){
		return SimpleCrypt.GetString(currentLaunchTime, defaultVal);
	}

	public static string getLastLaunchTime(string defaultVal){
		return SimpleCrypt.GetString (lastLaunchTime, defaultVal);
	}

	/* -------------------------- LAUNCH COUNT ---------------------------------------------------*/

	public static void setLaunchCnt(int val){
		SimpleCrypt.SetInt (launchCnt, val);
	}

	public static void addLaunchCnt(int val){
		// A negative val decrements. The sum uses C#'s default unchecked int arithmetic, so a
		// count at int.MaxValue plus 1 wraps to int.MinValue.
		int cur = SimpleCrypt.GetInt(launchCnt, 0);
		SimpleCrypt.SetInt (launchCnt, cur + val);
	}

	public static int getLaunchCnt(){
		return SimpleCrypt.GetInt (launchCnt);
	}

	public static int getLaunchCnt(int defaultVal){
		return SimpleCrypt.GetInt (launchCnt, defaultVal);
	}

	/* ------------------------ Shares keys ------------------------------------------ */

	public static void setTimeMilestone(int val){
		// Overwrites the milestone; unlike the counters, there is no add method for it.
		SimpleCrypt.SetInt (lastMilestoneAchieved, val);
	}

	public static int getTimeMilestone(){
		// Defaults to -1 when nothing is stored, so an unset milestone can be told apart from a
		// stored 0.
		return SimpleCrypt.GetInt (lastMilestoneAchieved, -1);
	}

	public static void addSuccessFBShares(int val){
		// With nothing stored, addSuccessFBShares(1) then addSuccessFBShares(2) leaves 3.
		int cur = SimpleCrypt.GetInt(successFBShares, 0);
		SimpleCrypt.SetInt (successFBShares, cur + val);
	}
	
	/// <summary>
	/// The optional default lets callers write getSuccessFBShares() and get 0 for a missing key.
	/// </summary>
	public static int getSuccessFBShares(int defaultVal = 0){
		return SimpleCrypt.GetInt (successFBShares, defaultVal);
	}

	public static void addNativeShareClicked(int val){
		// Same read-add-write as the share counters; a val of 0 rewrites the current value
		// unchanged.
		int cur = SimpleCrypt.GetInt(nativeShareClicked, 0);
		SimpleCrypt.SetInt (nativeShareClicked, cur + val);
	}
	
	public static int getNativeShareClicked(int defaultVal = 0){
		return SimpleCrypt.GetInt (nativeShareClicked, defaultVal);
	}

	public static void addMoreGamesClicked(int val){
		int cur = SimpleCrypt.GetInt(moreGamesClicked, 0);
		SimpleCrypt.SetInt (moreGamesClicked, cur + val);
	}
	
	public static int getMoreGamesClicked(int defaultVal = 0){
		return SimpleCrypt.GetInt (moreGamesClicked, defaultVal);
	}
	
	public static void addRewardedFBShares(int val){
		// Rewarded shares are a separate key from successful shares; adding to one never touches
		// the other.
		int cur = SimpleCrypt.GetInt(rewardedFBShares, 0);
		SimpleCrypt.SetInt (rewardedFBShares, cur + val);
	}
	
	public static int getRewardedFBShares(int defaultVal=0){
		return SimpleCrypt.GetInt (rewardedFBShares, defaultVal);
	}
	
	public static void addRewardedTwitterShares(int val){
		// The Twitter counters mirror the Facebook pair, each with its own key.
		int cur = SimpleCrypt.GetInt(rewardedTwitterShares, 0);
		SimpleCrypt.SetInt (rewardedTwitterShares, cur + val);
	}
	
	public static int getRewardedTwitterShares(int defaultVal=0){
		return SimpleCrypt.GetInt (rewardedTwitterShares, defaultVal);
	}
	
	public static void addSuccessTwitterShares(int val){
		int cur = SimpleCrypt.GetInt(successTwitterShares, 0);
		SimpleCrypt.SetInt (successTwitterShares, cur + val);
	}

	public static int getSuccessTwitterShares(int defaultVal=0){
		return SimpleCrypt.GetInt (successTwitterShares, defaultVal);
	}

	/* --------------------------- TIME SPENT ------------------------------------*/

	public static void setTotalTimePlayed(float val){
		// Replaces the total outright, discarding whatever addTotalTimePlayed accumulated.
		SimpleCrypt.SetFloat(totalTimePlayed, val);
	}
	
	public static void addTotalTimePlayed(float val){
		// The total is a float with 24 bits of precision, so once it reaches 16,777,216 seconds an
		// added 1.0 rounds away and the sum stops growing; smaller increments such as 0.02 are
		// lost well before that.
		float cur = SimpleCrypt.GetFloat(totalTimePlayed, 0);
		SimpleCrypt.SetFloat (totalTimePlayed, cur + val);
	}
	
	public static float getTotalTimePlayed(){
		return SimpleCrypt.GetFloat(totalTimePlayed);
	}
	
	public static float getTotalTimePlayed(float defaultVal){
		return SimpleCrypt.GetFloat(totalTimePlayed, defaultVal);
	}

	public static void setTotalRealTimePlayed(float val){
		SimpleCrypt.SetFloat(totalRealTimePlayed, val);
	}
	
	public static void addTotalRealTimePlayed(float val){
		// Same float read-add-write as addTotalTimePlayed, on its own key.
		float cur = SimpleCrypt.GetFloat(totalRealTimePlayed, 0);
		SimpleCrypt.SetFloat (totalRealTimePlayed, cur + val);
	}
	
	public static float getTotalRealTimePlayed(){
		return SimpleCrypt.GetFloat(totalRealTimePlayed);
	}
	
	public static float getTotalRealTimePlayed(float defaultVal){
		return SimpleCrypt.GetFloat(totalRealTimePlayed, defaultVal);
	}

	public static void setTotalTimeAppActive(int val){
		SimpleCrypt.SetInt(totalTimeApplicationActive, val);
	}
	
	public static void addTotalTimeAppActive(float val){
		// Accumulates through GetFloat and SetFloat, counting a missing key as 0.
		float cur = SimpleCrypt.GetFloat(totalTimeApplicationActive, 0);
		SimpleCrypt.SetFloat (totalTimeApplicationActive, cur + val);
	}
	
	public static float getTotalTimeAppActive(){
		return SimpleCrypt.GetFloat(totalTimeApplicationActive);
	}
	
	public static float getTotalTimeAppActive(float defaultVal){
		return SimpleCrypt.GetFloat(totalTimeApplicationActive, defaultVal);
	}

	/* ------------------- LEVELS ------------------- */
	public static void setLevelsLoaded(int val){
		SimpleCrypt.SetInt(totalLevelsLoaded, val);
	}
	
	public static void addLevelsLoaded(int val){
		// Adds val before cur, the reverse order of the counters above; int addition gives the
		// same sum either way.
		int cur = SimpleCrypt.GetInt(totalLevelsLoaded, 0);
		SimpleCrypt.SetInt (totalLevelsLoaded, val+cur);
	}
	
	public static int getLevelsLoaded(){
		return SimpleCrypt.GetInt(totalLevelsLoaded);
	}
	
	public static int getLevelsLoaded(int defaultVal){
		return SimpleCrypt.GetInt(totalLevelsLoaded, defaultVal);
	}

	public static void setLevelsFailed(int val){
		SimpleCrypt.SetInt (totalLevelsFailed, val);
	}
	
	public static void addLevelsFailed(int val){
		// Failed and succeeded levels are separate keys; nothing here keeps their sum equal to
		// totalLevelsLoaded.
		int cur = SimpleCrypt.GetInt(totalLevelsFailed, 0);
		SimpleCrypt.SetInt (totalLevelsFailed, val + cur);
	}
	
	public static int getLevelsFailed(){
		return SimpleCrypt.GetInt(totalLevelsFailed);
	}
	
	public static int getLevelsFailed(int defaultVal){
		return SimpleCrypt.GetInt(totalLevelsFailed, defaultVal);
	}

	public static void setLevelsSucceeded(int val){
		SimpleCrypt.SetInt(totalLevelsSucceeded, val);
	}
	
	public static void addLevelsSucceeded(int val){
		// Same read-add-write as addLevelsFailed, on the succeeded key.
		int cur = SimpleCrypt.GetInt(totalLevelsSucceeded, 0);
		SimpleCrypt.SetInt (totalLevelsSucceeded, val + cur);
	}
	
	public static int getLevelsSucceeded(){
		return SimpleCrypt.GetInt(totalLevelsSucceeded);
	}
	
	public static int getLevelsSucceeded(int defaultVal){
		return SimpleCrypt.GetInt(totalLevelsSucceeded, defaultVal);
	}

	public static void setScenesLoaded(int val){
		SimpleCrypt.SetInt(totalScenesLoaded, val);
	}
	
	public static void addScenesLoaded(int val){
		// Counts scenes through its own key; adding here does not update totalLevelsLoaded.
		int cur= SimpleCrypt.GetInt(totalScenesLoaded, 0);
		SimpleCrypt.SetInt (totalScenesLoaded, val + cur);
	}
	
	public static int getScenesLoaded(){
		return SimpleCrypt.GetInt(totalScenesLoaded);
	}
	
	public static int getScenesLoaded(int defaultVal){
		return SimpleCrypt.GetInt(totalScenesLoaded, defaultVal);
	}

	/* --------------------------- APP ACTIVE COUNT ------------------------------*/

	public static void setTotalAppActiveCnt(int val){
		// Overwrites the activation count; addTotalAppActiveCnt builds on whatever this stores.
		SimpleCrypt.SetInt(totalApplicationActivations, val);
	}
	
	public static void addTotalAppActiveCnt(int val){
		// A missing key counts as 0, so the first addTotalAppActiveCnt(1) stores 1.
		int cur= SimpleCrypt.GetInt(totalApplicationActivations, 0);
		SimpleCrypt.SetInt (totalApplicationActivations, val + cur);
	}
	
	public static int getTotalAppActiveCnt(){
		return SimpleCrypt.GetInt(totalApplicationActivations);
	}
	
	public static int getTotalAppActiveCnt(int defaultVal){
		return SimpleCrypt.GetInt(totalApplicationActivations, defaultVal);
	}

	/* -------------------------- GOLD -----------------------------------------*/

	public static void setTotalGoldCollected(int val){
		SimpleCrypt.SetInt(totalGoldCollected, val);
	}
	
	public static void addTotalGoldCollected(int val){
		// Lifetime statistic only: adding here does not change the spendable balance under the
		// gold key.
		int cur= SimpleCrypt.GetInt(totalGoldCollected, 0);
		SimpleCrypt.SetInt (totalGoldCollected, val + cur);
	}
	
	public static int getTotalGoldCollected(){
		return SimpleCrypt.GetInt(totalGoldCollected);
	}
	
	public static int getTotalGoldCollected(int defaultVal){
		return SimpleCrypt.GetInt(totalGoldCollected, defaultVal);
	}

	public static void setTotalGoldBought(int val){
		SimpleCrypt.SetInt(totalGoldBought, val);
	}
	
	public static void addTotalGoldBought(int val){
		// Bought gold is its own counter, separate from collected and spent.
		int cur= SimpleCrypt.GetInt(totalGoldBought, 0);
		SimpleCrypt.SetInt (totalGoldBought, val + cur);
	}
	
	public static int getTotalGoldBought(){
		return SimpleCrypt.GetInt(totalGoldBought);
	}
	
	public static int getTotalGoldBought(int defaultVal){
		return SimpleCrypt.GetInt(totalGoldBought, defaultVal);
	}
	
	public static void setTotalGoldSpent(int val){
		SimpleCrypt.SetInt(totalGoldSpent, val);
	}
	
	public static void addTotalGoldSpent(int val){
		// A positive val raises the spent total; the balance under the gold key is untouched.
		int cur= SimpleCrypt.GetInt(totalGoldSpent, 0);
		SimpleCrypt.SetInt (totalGoldSpent, val + cur);
	}
	
	public static int getTotalGoldSpent(){
		return SimpleCrypt.GetInt(totalGoldSpent);
	}
	
	public static int getTotalGoldSpent(int defaultVal){
		return SimpleCrypt.GetInt(totalGoldSpent, defaultVal);
	}

	/* -------------------------- GEMS -----------------------------------------*/
	public static void setTotalGemsCollected(int val){
		SimpleCrypt.SetInt(totalGemsCollected, val);
	}
	
	public static void addTotalGemsCollected(int val){
		// The gem statistics mirror the gold ones, each on its own key, with no link to the gems
		// balance.
		int cur= SimpleCrypt.GetInt(totalGemsCollected, 0);
		SimpleCrypt.SetInt (totalGemsCollected, val + cur);
	}
	
	public static int getTotalGemsCollected(){
		return SimpleCrypt.GetInt(totalGemsCollected);
	}
	
	public static int getTotalGemsCollected(int defaultVal){
		return SimpleCrypt.GetInt(totalGemsCollected, defaultVal);
	}
	
	public static void setTotalGemsBought(int val){
		SimpleCrypt.SetInt(totalGemsBought, val);
	}
	
	public static void addTotalGemsBought(int val){
		int cur= SimpleCrypt.GetInt(totalGemsBought, 0);
		SimpleCrypt.SetInt (totalGemsBought, val + cur);
	}
	
	public static int getTotalGemsBought(){
		return SimpleCrypt.GetInt(totalGemsBought);
	}
	
	public static int getTotalGemsBought(int defaultVal){
		return SimpleCrypt.GetInt(totalGemsBought, defaultVal);
	}
	
	public static void setTotalGemsSpent(int val){
		SimpleCrypt.SetInt(totalGemsSpent, val);
	}
	
	public static void addTotalGemsSpent(int val){
		// Same sum as the other counters, with int wraparound past int.MaxValue.
		int cur= SimpleCrypt.GetInt(totalGemsSpent,0);
		SimpleCrypt.SetInt (totalGemsSpent, val + cur);
	}
	
	public static int getTotalGemsSpent(){
		return SimpleCrypt.GetInt(totalGemsSpent);
	}

	public static int getTotalGemsSpent(int defaultVal){
		return SimpleCrypt.GetInt(totalGemsSpent, defaultVal);
	}

	
	/* ------------------------------------------- IS MUSIC ON ------------------------------------- */
	
	public static void setMusicOn(bool isOn){
		if(isOn)
			SimpleCrypt.SetInt(musicOn, 1);
		else SimpleCrypt.SetInt(musicOn, 0);
	}
	
	public static bool getMusicOn(){
		// A missing key reads false, so music reads as off until setMusicOn(true) is called.
		if(SimpleCrypt.GetInt(musicOn,0) == 1) return true;
		return false;
	}
	
	/* -------------------------------------------- IS SOUND ON ------------------------------------- */
	
	public static void setSoundOn(bool isOn){
		if(isOn)
			SimpleCrypt.SetInt(soundOn, 1);
		else SimpleCrypt.SetInt(soundOn, 0);
	}
	
	public static bool getSoundOn(){
		// A missing key reads false; setSoundVolume also rewrites this flag, so the later of the
		// two calls wins.
		if(SimpleCrypt.GetInt(soundOn,0) == 1) return true;
		return false;
	}

	/* -------------------------------------------- ARE REPLAYS ON ---------------------------------- */

	public static void setReplaysOn(bool isOn){
		if(isOn) SimpleCrypt.SetInt(replaysOn, 1);
		else SimpleCrypt.SetInt(replaysOn, 0);
	}

	public static bool getReplaysOn(){
		// A missing key reads false; the overload below lets the caller choose the default.
		if(SimpleCrypt.GetInt(replaysOn, 0) == 1) return true;
		return false;
	}

	public static bool getReplaysOn(bool defaultValue){
		// Converts the bool default to the stored encoding, so a missing key returns defaultValue:
		// getReplaysOn(true) with nothing stored gives true, while a stored 0 still gives false.
		int def = 0;
		if(defaultValue) def = 1;
		// A stored value other than 0 or 1 reads false whatever the default.
		if(SimpleCrypt.GetInt(replaysOn, def) == 1) return true;
		return false;
	}

	/* -------------------------------------------- IS FACE CAM ON ---------------------------------- */

	public static void setFaceCamOn(bool isOn){
		if(isOn) SimpleCrypt.SetInt(faceCamOn, 1);
		else SimpleCrypt.SetInt(faceCamOn, 0);
	}
	
	public static bool getFaceCamOn(){
		// A missing key reads false.
		if(SimpleCrypt.GetInt(faceCamOn,0) == 1) return true;
		return false;
	}

	/* -------------------------------------------- GRAPHIC QUALITY --------------------------------- */

	public static void setDefaultQuality(int val){
		// Stores the default level separately from the player's current quality key.
		SimpleCrypt.SetInt(defaultQuality, val);
	}

	public static int getDefaultQuality(){
		return SimpleCrypt.GetInt(defaultQuality);
	}

	public static int getDefaultQuality(int defaultVal){
		return SimpleCrypt.GetInt(defaultQuality, defaultVal);
	}

	public static void setQuality(int val){
		SimpleCrypt.SetInt(quality, val);
	}

	/// <summary>
	/// No default is passed; use getQuality(int) to get a specific level when nothing is stored.
	/// </summary>
	public static int getQuality(){
		return SimpleCrypt.GetInt(quality);
	}

	public static int getQuality(int defaultVal){
		return SimpleCrypt.GetInt(quality, defaultVal);
	}
	
	/* ---------------------------------------------- MUSIC VOLUME ----------------------------------- */
	
	public static void setMusicVolume(float val){
		// Stores the value as given; no range is enforced here.
		SimpleCrypt.SetFloat(musicVolume, val);
	}		
	
	public static float getMusicVolume(){
		return 	SimpleCrypt.GetFloat(musicVolume);
	}
	
	public static float getMusicVolume(float defaultVal){
		return SimpleCrypt.GetFloat(musicVolume, defaultVal);
	}
	
	/* -------------------------------------------- SOUND VOLUME -------------------------------------- */
	
	public static void setSoundVolume(float val){
		
		// The volume is written first, then the soundOn flag follows it: exactly 0 (or -0) turns
		// sound off, and any other value, including 0.001 or a negative, turns it on.
		SimpleCrypt.SetFloat(soundVolume, val);
		
		if(val == 0)
			setSoundOn(false);
		else
			setSoundOn(true);
	}		
	
	public static float getSoundVolume(){
		return 	SimpleCrypt.GetFloat(soundVolume);
	}
	
	public static float getSoundVolume(float defaultVal){
		return SimpleCrypt.GetFloat(soundVolume, defaultVal);
	}
	
	/* -------------------------------------------- SENSITIVITY -------------------------------------- */
	
	public static void setSensitivity(float val){
		SimpleCrypt.SetFloat(sensitivity, val);
	}		
	
	public static float getSensitivity(){
		// Unlike the other one-argument float getters, this passes 1 as the default, so a missing
		// key gives sensitivity 1.
		return 	SimpleCrypt.GetFloat(sensitivity, 1);
	}
	
	public static float getSensitivity(float defaultVal){
		return SimpleCrypt.GetFloat(sensitivity, defaultVal);
	}

	/* --------------------------------------------UNLOCK ALL LEVELS ----------------------------------- */

	public static void setUnlockAllLevels(bool isUnlocked){
		if(isUnlocked)
			SimpleCrypt.SetInt(unlockAllLevels, 1);
		else SimpleCrypt.SetInt(unlockAllLevels, 0);
	}
	
	public static bool getUnlockAllLevels(){
		// A missing key reads false until setUnlockAllLevels(true) stores 1.
		if(SimpleCrypt.GetInt(unlockAllLevels,0) == 1) return true;
		return false;
	}

	/* ------------------------------------------- GOLD ------------------------------------------------*/
	
	public static void setGold(int val){
		SimpleCrypt.SetInt(gold, val);
	}
	
	public static int getGold(){
		return SimpleCrypt.GetInt(gold);
	}
	
	public static int getGold(int defaultVal){
		return SimpleCrypt.GetInt(gold, defaultVal);
	}

	public static void addGold(int value){
		// The parameter is reused to hold the sum, with a missing balance read as 0. No floor is
		// applied: a stored 150 and addGold(-200) write -50.
		value = value + getGold(0);
		SimpleCrypt.SetInt(gold, value);
	}

	/* --------------------------------------------- GEMS -------------------------------------------- */

	public static void setGems(int val){
		SimpleCrypt.SetInt(gems, val);
	}
	
	public static int getGems(){
		return SimpleCrypt.GetInt(gems);
	}
	
	public static int getGems(int defaultVal){
		return SimpleCrypt.GetInt(gems, defaultVal);
	}

	public static void addGems(int value){
		// Works like addGold on the gems key: a stored 10 with addGems(5) writes 15.
		value = value + getGems(0);
		SimpleCrypt.SetInt(gems, value);
	}

	/* --------------------------------- NOTIFICATIONS --------------------------------------------- */

	public static void setNotificationAsked(bool isAsked){
		if(isAsked) SimpleCrypt.SetInt(notificationAsked, 1);
		else SimpleCrypt.SetInt(notificationAsked, 0);
	}
	
	public static bool getNotificationAsked(){
		if(SimpleCrypt.GetInt(notificationAsked,0) == 1) return true;
		return false;
	}

	/* -------------------------------  BETA -----------------------------------------------------*/
	
	public static int getRaterAskedCount(int defaultValue){
		// The caller supplies the default for a missing key; there is no one-argument overload.
		return SimpleCrypt.GetInt(raterAskedCount, defaultValue);
	}
	
	public static void setRaterAskedCount(int value){
		SimpleCrypt.SetInt(raterAskedCount, value);
	}
	
	public static void increaseRaterAskedCount(int value){
		// Reads with default 0 and writes the sum in one expression; increaseRaterAskedCount(1) on
		// a fresh install stores 1.
		SimpleCrypt.SetInt(raterAskedCount, getRaterAskedCount(0) + value);
	}

	public static int getRaterWasAskedAtSceneCount(int defaultValue){
		// Holds a plain int that setRaterWasAskedAtSceneCount overwrites; no add method exists for
		// it.
		return SimpleCrypt.GetInt(raterAskedLastTimeLevelsCount, defaultValue);
	}
	
	public static void setRaterWasAskedAtSceneCount(int value){
		SimpleCrypt.SetInt(raterAskedLastTimeLevelsCount, value);
	}
	
	public static bool getRaterYesWasClicked(){
		// True only after setRaterYesWasClicked(true) has stored 1.
		if(SimpleCrypt.GetInt(raterClicked, 0) == 1) return true;
		return false;
	}
	
	public static void setRaterYesWasClicked(bool value){
		if(value) SimpleCrypt.SetInt(raterClicked, 1);
		else SimpleCrypt.SetInt(raterClicked, 0);
	}

	public static bool getTutorialFinished(){
		// Reads the key held in the tutorialFinieshed field; a missing key reads false.
		if(SimpleCrypt.GetInt(tutorialFinieshed, 0) == 1) return true;
		return false;
	}

	public static void setTutorialFinished(bool value){
		// Writes 1 or 0 like the other flag setters, so setTutorialFinished(false) clears a
		// finished state.
		if(value) SimpleCrypt.SetInt(tutorialFinieshed, 1);
		else SimpleCrypt.SetInt(tutorialFinieshed, 0);
	}
}
