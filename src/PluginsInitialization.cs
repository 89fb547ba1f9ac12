using UnityEngine;

/// <summary>
/// Lives in the main menu and marks the ad SDK as ready, so that rewarded videos can be shown.
/// Nothing in the game buys remove-ads, so isRemoveAds stays false.
/// </summary>
public class PluginsInitialization : MonoBehaviour {

	public static bool isPluginInitialized;
	public static bool isRewarded;
	public static bool isRemoveAds;

	void Start ()
	{
		if (ConsoliAds.Instance != null) {
			isPluginInitialized = true;
		}
	}
}
