/*
 * Holds build switches and identifiers that are read elsewhere in the game. The const fields are
 * copied at compile time into the code that reads them, so changing one needs a rebuild, while the
 * two static fields can change at run time.
 */
using UnityEngine;

public static class ConfigData
{
	public const bool 	DEBUG_MODE = false;
	
	public const bool 	LITE_VERSION = false;
	
	public const bool 	ADS_ENABLED = false;
	
	public const bool 	INAPPS_ENABLED = true;
	
	public const int 	GOLD_MULTIPLIER =  1;
	public const int	GEMS_MULTIPLIER = 1;
	
	public const bool 	EVERYPLAY_ENABLED = true;
	
	public const bool	SINGLE_LEVEL = false;
	
	
	public static bool RATER_POPUP_ENABLED = true;
	
	public const int IOS_APP_ID = 0;
	public const string ANDROID_APP_ID = "YOUR_ANDROID_APP_ID";
	
	public static string IOS_LEADERBOARDS_PREFIX = string.Empty;
	public const bool USE_TEST_LAUNCH_DATA = false;
	public const bool GRAPHICS_TEST_MODE = false;
	
	public const bool NOTIFICATION_SAFE = false;
	public const bool REQUIRES_ASSET_BUNDLES = false;
	
	public const bool CONNECT_TO_BACKEND = true;
	public const float HARD_TIMEOUT_BACKEND = 7f;
	public const bool USE_PRODUCTION_BACKEND_DATA = true;

}
