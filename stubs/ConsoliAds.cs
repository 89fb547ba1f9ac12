// Stand-in for the ConsoliAds ad SDK, not the SDK: no ad is fetched or shown. A shown rewarded
// video counts as watched to the end and completes on the next frame. The namespace ConsoliDLL is
// empty here, so that the scripts' `using ConsoliDLL;` compiles.
using System;
using UnityEngine;

namespace ConsoliDLL
{
}

public class ConsoliAds : MonoBehaviour
{
	public static ConsoliAds Instance;
	public static event Action onRewardedVideoAdCompletedEvent;
	bool watching;

	void Awake ()
	{
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	void Update ()
	{
		if (watching) {
			watching = false;
			onRewardedVideoAdCompletedEvent?.Invoke ();
		}
	}

	public void LoadRewarded (int sceneIndex)
	{
		Debug.Log ("Rewarded video ready for place " + sceneIndex);
	}

	public void ShowRewardedVideo (int sceneIndex)
	{
		Debug.Log ("Rewarded video shown for place " + sceneIndex);
		watching = true;
	}

	public string RateUsURL ()
	{
		return "https://play.google.com/store/apps/details?id=com.example.racing";
	}

	public string MoreFunURL ()
	{
		return "https://play.google.com/store/apps/developer?id=Example";
	}
}
