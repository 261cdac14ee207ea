/*
 * Builds key names for and reads and writes backend-related values in SimpleCrypt storage. The
 * more-games links and the generic getters and setters use the "analyticsback_" prefix.
 * Bundle-download flags are keyed by app version, and per-bundle URL and version keys end with the
 * current version, so a new app version does not see old entries. Booleans are stored as the ints
 * 1 and 0.
 */
using UnityEngine;

public static class PrefsKeysBackend 
{

	/// <summary>
	/// The flag key is this base plus the version, for example version 1000 gives
	/// "bundlesDownloaded_v_1000".
	/// </summary>
	private static string bundlesDownloadedBase = "bundlesDownloaded_v_";
	private static string prefix = "analyticsback_";
	
	private static string TWITTER_PAGE = "twitter";
	private static string FACEBOOK_PAGE = "fb";
	private static string OTHER_GAMES_LINK = "otherGames";
	private static string OTHER_GAMES_LINK_GP = "otherGamesGP";
	
	
	/// <summary>
	/// Per-bundle keys are prefix, name and current version joined with no separator, for example
	/// "bundle_downloaded_url_levels1000".
	/// </summary>
	private static string bundleDownloadedPrefix = "bundle_downloaded_url_";
	private static string bundleDownloadedVersionPrefix = "bundle_downloaded_version_";

	public static bool getBundlesDownloadedForCurrentVersion()
	{
		// getCurrentVersion is passed 1000 as its fallback.
		return getBundlesDownloadedForVersion(PrefsKeysMain.getCurrentVersion(1000));
	}

	public static void setBundlesDownloadedForCurrentVersion(bool val)
	{
		setBundlesDownloadedForVersion(val, PrefsKeysMain.getCurrentVersion(1000));
	}

	public static bool getBundlesDownloadedForVersion(int version)
	{
		// Only a stored 1 counts as downloaded; a missing key reads as 0.
		if(SimpleCrypt.GetInt(bundlesDownloadedBase + version.ToString(),0) == 1)
		{
			return true;
		}

		return false;
	}
	
	public static void setBundlesDownloadedForVersion(bool val, int version)
	{
		int newVal = 0;
		if(val)
		{
			newVal = 1;
		}
		SimpleCrypt.SetInt(bundlesDownloadedBase + version.ToString(), newVal);

	}



	public static string getAndroidMoreGamesLink()
	{
		// The default is the current GlobalURLs link, so with nothing stored the existing link is
		// kept.
		return SimpleCrypt.GetString(prefix + OTHER_GAMES_LINK_GP, GlobalURLs.OTHER_GAMES_LINK_GP);
	}
	public static void setAndroidMoreGamesLink(string url)
	{
		SimpleCrypt.SetString(prefix + OTHER_GAMES_LINK_GP, url);
	}
	public static string getIOSMoreGamesLink()
	{
		return SimpleCrypt.GetString(prefix + OTHER_GAMES_LINK, GlobalURLs.OTHER_GAMES_LINK);
	}
	public static void setIOSMoreGamesLink(string url)
	{
		SimpleCrypt.SetString(prefix + OTHER_GAMES_LINK, url);
	}



	public static string getDownloadedBundleUrl(string bundleName)
	{
		string url = SimpleCrypt.GetString(bundleDownloadedPrefix + bundleName + PrefsKeysMain.getCurrentVersion(1000), string.Empty);
		// The logged key leaves out the version suffix that the real key carries.
		Debug.Log("getDownloadedBundleUrl key: "+ bundleDownloadedPrefix + bundleName+" val : "+ url);
		return url;
	}
	public static void setDownloadedBundleUrl(string bundleName, string url)
	{
		Debug.Log("setDownloadedBundleUrl key: "+ bundleDownloadedPrefix + bundleName+" val : "+ url);
		SimpleCrypt.SetString(bundleDownloadedPrefix + bundleName + PrefsKeysMain.getCurrentVersion(1000), url);
	}

	public static int getDownloadedBundleVersion(string bundleName)
	{
		// Returns -100 when no version has been stored for this bundle under the current app
		// version.
		int ver = SimpleCrypt.GetInt(bundleDownloadedVersionPrefix + bundleName+ PrefsKeysMain.getCurrentVersion(1000), -100);
		Debug.Log("GetDownloadedBundleVersion:  "+ bundleDownloadedVersionPrefix + bundleName+" ver: "+ ver);
		return ver;
	}
	public static void setDownloadedBundleVersion(string bundleName, int ver)
	{
		Debug.Log("SetDownloadedBundleVersion:  "+ bundleDownloadedVersionPrefix + bundleName+" ver: "+ ver);
		SimpleCrypt.SetInt(bundleDownloadedVersionPrefix + bundleName + PrefsKeysMain.getCurrentVersion(1000), ver);
	}

	
	//generic getter setters



	public static string getBackendKeyString(string key, string defaultValue = "")
	{
		return SimpleCrypt.GetString(prefix + key,defaultValue);
	}
	
	public static int getBackendKeyInt(string key, int defaultValue = 0)
	{
		return SimpleCrypt.GetInt(prefix + key,defaultValue);
	}

	public static float getBackendKeyFloat(string key, float defaultValue = 0)
	{
		return SimpleCrypt.GetFloat(prefix + key,defaultValue);
	}

	public static bool getBackendKeyBool(string key, bool defaultValue = false)
	{
		// Only a stored 1 reads as true; the default is turned into 1 or 0 before the lookup.
		return (SimpleCrypt.GetInt(prefix +key,(defaultValue) ? 1 : 0 ) == 1) ? true : false;
	}

	public static void setBackendKeyString(string key, string value)
	{
		SimpleCrypt.SetString(prefix + key,value);
	}
	
	public static void setBackendKeyInt(string key, int value)
	{
		SimpleCrypt.SetInt(prefix + key,value);
	}
	
	public static void setBackendKeyFloat(string key, float value)
	{
		SimpleCrypt.SetFloat(prefix + key,value);
	}
	
	public static void setBackendKeyBool(string key, bool value)
	{
		SimpleCrypt.SetInt(prefix + key,(value) ? 1 : 0 );
	}
}
