/*
 * Reads the app's global properties from brainCloud after sign-in and applies them to static game
 * settings. The success callback keeps the response's "data" node and copies the more-games links
 * into GlobalURLs and the encrypted prefs. It then refreshes the rater and gameplay values by
 * loading them from prefs, overriding them with any server value and saving them back. After that,
 * and on failure, it turns off runInBackground and, while the connector scene is loaded, asks
 * BrainCloudConnect to move on. The typed getPropertyIfKeyExists overloads read a property's
 * "value" field and keep the given default when the key is absent or cannot be parsed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BrainCloud;
using BrainCloud.Internal;
using BrainCloud.JsonFx.Json;
using BrainCloud.LitJson;


public class BrainCloudStats : MonoBehaviour 
{



	private static BrainCloudStats instance = null;
	/// <summary>
	/// Lazy singleton: reuses a scene instance or creates one, and keeps it across scene loads.
	/// </summary>
	public static BrainCloudStats Instance{
		get{
			if(instance == null){
				instance = GameObject.FindObjectOfType<BrainCloudStats>();
				if(instance == null){
					instance = new GameObject("BrainCloudStats").AddComponent<BrainCloudStats>();
				}
				
				DontDestroyOnLoad(instance.gameObject);
			}
			
			return instance;
		}
		
	}


	public void ReadGlobalProperties(){
		// Results arrive asynchronously in PropertiesSuccess_Callback or
		// PropertiesFailure_Callback.
		BrainCloudWrapper.GetBC().GlobalAppService.ReadProperties(PropertiesSuccess_Callback, PropertiesFailure_Callback, null);
	}

	
	void Awake(){	
		DontDestroyOnLoad(gameObject);
		// Cached links from prefs are applied before any server reply, so they hold even offline.
		ReadDataFromPrefs();
	}

	//////////////////////////////////////////bundles stuff//////////////////////////////////////////////////////////////
	private bool bundle_isTestMode = false; 

	private bool bundle_testSpeed = false;


	private string bundle_urlSource1= string.Empty;
	private string bundle_urlSource2= string.Empty;
	private string bundle_urlSource3= string.Empty;

	private int bundle_primary = 1;
	private int max_source_count = 3;

	private string bundle_test_name = "unknown";
	//////////////////////////////////////////bundles stuff//////////////////////////////////////////////////////////////

	// put here variables 
	private string more_games_android = string.Empty;
	private string more_games_ios = string.Empty;
	
	private int app_version = 1000;
	

	/// <summary>
	/// The response's "data" node and the same node seen as a dictionary. Both stay null until a
	/// successful read, and until then every getPropertyIfKeyExists returns its default.
	/// </summary>
	private LitJson.JsonData responseJsonData;
	private System.Collections.IDictionary responseDictionary;

	private void ReadDataFromPrefs (){

		GlobalURLs.OTHER_GAMES_LINK = PrefsKeysBackend.getIOSMoreGamesLink();
		more_games_ios = GlobalURLs.OTHER_GAMES_LINK;

		GlobalURLs.OTHER_GAMES_LINK_GP = PrefsKeysBackend.getAndroidMoreGamesLink();
		more_games_android = GlobalURLs.OTHER_GAMES_LINK_GP;

	}

	private void SaveDataToPrefs (){



	}

	private string platformName = "ios";

	private void SetAppVersionAndPlatformName()
	{
		app_version = PrefsKeysMain.getCurrentVersion(1000);
		platformName = "ios";
		platformName = "android";
	}

	private void PropertiesSuccess_Callback(string responseData, object cbObject){
			
		LitJson.JsonData Prop = LitJson.JsonMapper.ToObject(responseData);
		// Without a "data" node no settings change. The app only leaves the connector scene, and
		// runInBackground is left as it is.
		if(!BrainCloudJsonHelper.JsonDataContainsKey(Prop, "data"))
		{
			if(Application.loadedLevelName == SceneManager.backendConnector)
			{
				BrainCloudConnect.Instance.loadNextSceneAfterConnector();
			}
			return;
		}
		LitJson.JsonData dataProp = Prop["data"];
		responseJsonData = dataProp;
		System.Collections.IDictionary dataPropDictionary = BrainCloudJsonHelper.getDictionaryFromJsonData(dataProp);
		responseDictionary = dataPropDictionary;

		SetAppVersionAndPlatformName();
		string urlKey = "more_games_link_ios";
		string urlAndroid = "more_games_link_android";
		

		if(BrainCloudJsonHelper.tDictionaryContainsKey(dataPropDictionary, urlKey))
		{
			// Each property is expected to be an object holding a "value" field, which is read as
			// a string.
			more_games_ios = dataProp[urlKey]["value"].ToString();
		
		}
		if(BrainCloudJsonHelper.tDictionaryContainsKey(dataPropDictionary, urlAndroid))
		{
			more_games_android = dataProp[urlAndroid]["value"].ToString();
		}
		
		setOtherGamesLinks();

		// Prefs are loaded first so that keys the server omits keep the last cached value rather
		// than the built-in default. They are saved afterwards so the next offline start sees the
		// server values.
		BraincloudPrefsManager.readRaterSettingsFromPrefs();
		readRaterSettings();
		BraincloudPrefsManager.saveRaterSettingsToPrefs();

		BraincloudPrefsManager.readGameplaySettingsFromPrefs();
		readGameplaySettings();
		BraincloudPrefsManager.saveGameplaySettingsToPrefs();

		// Undoes the runInBackground = true set by BrainCloudConnect during connection.
		Application.runInBackground = false;



		if(Application.loadedLevelName == SceneManager.backendConnector)
		{
			BrainCloudConnect.Instance.loadNextSceneAfterConnector();
		}
	}

	public void readRaterSettings()
	{
		RaterController.requiredLevelLoadsFirstTime = getPropertyIfKeyExists("rater_requiredLevelLoadsFirstTime", RaterController.requiredLevelLoadsFirstTime);
		RaterController.minLevelCompletedToShowRater = getPropertyIfKeyExists("rater_minLevelCompletedToShowRater", RaterController.minLevelCompletedToShowRater);
		RaterController.maxLevelCompletedToShowRater = getPropertyIfKeyExists("rater_maxLevelCompletedToShowRater", RaterController.maxLevelCompletedToShowRater);

	}

	public void readGameplaySettings()
	{
		// These go through the ChickenLifeSetter setters, so server values are clamped, for
		// example a life of 1000 becomes 600.
		ChickenLifeSetter.ChickenLife = getPropertyIfKeyExists("gameplay_chickenLife", ChickenLifeSetter.ChickenLife);
		ChickenLifeSetter.LifeLossToActivate = getPropertyIfKeyExists("gameplay_lifeLossToActivate", ChickenLifeSetter.LifeLossToActivate);
	}
	
	private void setOtherGamesLinks()
	{
		Debug.Log(" TRY setting more games link : "+more_games_android);
		// An empty string or "-" means no link, and the current link and stored pref stay
		// unchanged.
		if(more_games_android != string.Empty && more_games_android != "-")
		{
			Debug.Log("setting more games link : "+more_games_android);
			GlobalURLs.OTHER_GAMES_LINK_GP = more_games_android;
			PrefsKeysBackend.setAndroidMoreGamesLink( more_games_android);
		}
		if(more_games_ios != string.Empty && more_games_ios != "-")
		{
			GlobalURLs.OTHER_GAMES_LINK = more_games_ios;
			PrefsKeysBackend.setIOSMoreGamesLink( more_games_ios );
		}
	}

	/// <summary>
	/// A failure keeps the prefs-loaded values and only releases the connector scene.
	/// </summary>
	private void PropertiesFailure_Callback(int a, int b, string responseData, object cbObject){
		Debug.LogError(responseData);
		Application.runInBackground = false;
		if(Application.loadedLevelName == SceneManager.backendConnector )
		{
			BrainCloudConnect.Instance.loadNextSceneAfterConnector();
		}



	}

	private void readGlobalSettings()
	{
	}


	/// <summary>
	/// Returns the property's "value" as a string, or the given default when the key is missing.
	/// </summary>
	public string getPropertyIfKeyExists(string key, string valueToReplace)
	{
		if(BrainCloudJsonHelper.tDictionaryContainsKey(responseDictionary, key))
		{
			valueToReplace = responseJsonData[key]["value"].ToString();
		}
		return valueToReplace;
	}
	public int getPropertyIfKeyExists(string key, int valueToReplace)
	{
		if(BrainCloudJsonHelper.tDictionaryContainsKey(responseDictionary, key))
		{
			string readStr = responseJsonData[key]["value"].ToString();
			int parsed = valueToReplace;
			// A value that does not parse, such as "abc", falls through to return the default.
			if( int.TryParse(readStr, out parsed))
			{
				return parsed;
			}
		}
		return valueToReplace;
	}
	public float getPropertyIfKeyExists(string key, float valueToReplace)
	{
		if(BrainCloudJsonHelper.tDictionaryContainsKey(responseDictionary, key))
		{
			string readStr = responseJsonData[key]["value"].ToString();
			float parsed = valueToReplace;
			// The server writes a point as the decimal separator, whatever the device's culture.
			if( float.TryParse(readStr, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out parsed))
			{
				return parsed;
			}
		}
		return valueToReplace;
	}
	/// <summary>
	/// Only integer text counts. "1" gives true, any other integer such as "0" or "2" gives false,
	/// and non-integer text such as "true" keeps the default.
	/// </summary>
	public bool getPropertyIfKeyExists(string key, bool valueToReplace)
	{
		if(BrainCloudJsonHelper.tDictionaryContainsKey(responseDictionary, key))
		{
			string readStr = responseJsonData[key]["value"].ToString();
			// This initial value is overwritten by TryParse either way; the default comes from the
			// final return.
			int parsedInt = valueToReplace ? 1 : 0;
			if( int.TryParse(readStr, out parsedInt))
			{
				if(parsedInt == 1)
				{
					return true;
				}
				else
				{
					return false;
				}

			}
		}
		return valueToReplace;
	}

	/// <summary>
	/// Simple name/value pair for an integer statistic.
	/// </summary>
	public class Stat
	{
		public Stat(string aName, int aValue)
		{
			m_statName = aName;
			m_statValue = aValue;

			
		}

		public string m_statName { get; set; }
		public int m_statValue { get; set; }
	}

}
