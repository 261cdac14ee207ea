using UnityEngine;

/// <summary>
/// The more-games links; the backend may replace them.
/// </summary>
public static class GlobalURLs {
	public static string OTHER_GAMES_LINK = "https://apps.apple.com/";
	public static string OTHER_GAMES_LINK_GP = "https://play.google.com/store/apps";

	/// <summary>
	/// The iOS link on Apple platforms, the Google Play link elsewhere.
	/// </summary>
	public static string getOtherGamesLinkWithPlatform() {
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) {
			return OTHER_GAMES_LINK;
		}
		return OTHER_GAMES_LINK_GP;
	}
}
