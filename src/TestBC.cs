/*
 * Inspector debugging aid: ticking read makes the next Update copy the current rater values,
 * more-games links and chicken settings into public fields for viewing.
 */
using UnityEngine;
using BrainCloud;
using BrainCloud.Internal;
using BrainCloud.JsonFx.Json;
using BrainCloud.LitJson;

public class TestBC : MonoBehaviour {
	
	public bool read;
	public int requiredLevelLoadsFirstTime = 0;
	public int minLevelCompletedToShowRater = 0;
	public int maxLevelCompletedToShowRater = 0;
	public string moreGamesIOS = string.Empty;
	public string moreGamesAndroid = string.Empty;
	public int chickenLife = 0;
	public int shieldTime = 0;
	
	// Update is called once per frame
	void Update () {
		
		if(read)
		{

			// Cleared first so each tick of the box triggers a single read.
			read = false;

			ReadData();
		}
	}

	void ReadData()
	{
		
		requiredLevelLoadsFirstTime = RaterController.requiredLevelLoadsFirstTime;
		minLevelCompletedToShowRater = RaterController.minLevelCompletedToShowRater;
		maxLevelCompletedToShowRater = RaterController.maxLevelCompletedToShowRater;
		moreGamesIOS = GlobalURLs.OTHER_GAMES_LINK;
		moreGamesAndroid = GlobalURLs.OTHER_GAMES_LINK_GP;
		// Values come through the ChickenLifeSetter getters, so they show the clamped numbers.
		chickenLife = ChickenLifeSetter.ChickenLife;
		// shieldTime receives LifeLossToActivate.
		shieldTime = ChickenLifeSetter.LifeLossToActivate;
		
		
	}

}
