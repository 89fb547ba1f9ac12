/*
 * Shows which game modes are unlocked, based on the stored Mode value. The player can open a
 * mode's level list or unlock the next mode by watching rewarded videos. Watched videos are
 * counted in RewardVideoCount, which is shared by all modes and reset on each unlock.
 */
using ConsoliDLL;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ModeSelection : MonoBehaviour {

  /// <summary>
  /// Read by the level list and race scenes to choose key prefixes and level sets.
  /// </summary>
  public static int mode;
  int ismodeOn;
  public GameObject[] LockedImage;
  public GameObject[] RewardVideoButton;
  public GameObject[] PlayButton;
  public GameObject[] ImageLocked;
  public AudioSource ad;
  public AudioClip ac;
  public int[] noOfVideos;
  public Text[] RewardVideoText;

  void OnEnable()
  {
    if (PluginsInitialization.isPluginInitialized)
    {
      ConsoliAds.Instance.LoadRewarded(2);
    }
    ConsoliAds.onRewardedVideoAdCompletedEvent += SuccessfullyUnlocked;
  }
  void OnDisable()
  {
    ConsoliAds.onRewardedVideoAdCompletedEvent -= SuccessfullyUnlocked;
  }


  // Use this for initialization
  void Start ()
  {
    CheckLockedMode (PlayerPrefs.GetInt ("Mode"));
    SoundVolumeSetting();
    Debug.Log("Mode is "+PlayerPrefs.GetInt("Mode"));
	if(PlayerPrefs.GetInt("StartMusicVolume") == 0)
	{
		Camera.main.GetComponent<AudioSource>().volume = 0.5f;
	}
	if(PlayerPrefs.GetInt("StartSoundVolume") == 0)
	{
		ad.volume = 0.5f;
	}
	RewardVideoTextShow();
  }

  public void RewardVideoTextShow()
  {
	int val;
	// The next mode to unlock is Mode+1, or 0 once Mode reaches 3. The label shows the videos
	// still needed: 3 required with 1 watched shows "2".
	if(PlayerPrefs.GetInt("Mode") < 3)
	{
		val = PlayerPrefs.GetInt("Mode") + 1;
	}
	else
	{
		val = 0;
	}

	if(PlayerPrefs.GetInt("RewardVideoCount") > noOfVideos[val])
	{
	}
	else
	{
		RewardVideoText[val].text = (noOfVideos[val] - PlayerPrefs.GetInt("RewardVideoCount")).ToString();
	}
  }

  void SuccessfullyUnlocked()
  {
    if (!PluginsInitialization.isRewarded)
    {
		int nextMode = PlayerPrefs.GetInt("Mode")+1;
		// Unlocks when this video is the last one needed: with 3 required, counts 0 and 1 are
		// raised by one, while count 2 unlocks the mode, resets the count and reloads.
		if(PlayerPrefs.GetInt("RewardVideoCount") >= noOfVideos[nextMode]-1)
		{
			PlayerPrefs.SetInt("RewardVideoCount",0);
			PlayerPrefs.SetInt("Mode", PlayerPrefs.GetInt("Mode") + 1);
			Application.LoadLevel (Application.loadedLevel);
		}
		else
		{
			PlayerPrefs.SetInt("RewardVideoCount",PlayerPrefs.GetInt("RewardVideoCount")+1);
			RewardVideoTextShow();
		}
        // Set after either branch, so one completion counts once until ShowRewardedVideo clears
        // the flag.
        PluginsInitialization.isRewarded = true;
	}
  }

  public void ShowRewardedVideo()
  {
    if (PluginsInitialization.isPluginInitialized)
    {
      ConsoliAds.Instance.ShowRewardedVideo(2);
      PluginsInitialization.isRewarded = false;
    }
  }

  void SoundVolumeSetting()
  {
    if (PlayerPrefs.GetInt("StartMusicVolume") == 1)
    {
      Camera.main.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVolume");
    }
    if (PlayerPrefs.GetInt("StartSoundVolume") == 1)
    {
      ad.volume = PlayerPrefs.GetFloat("SoundVolume");
    }
  }

  /// <summary>
  /// Modes up to val are playable and val+1 gets the video button. ImageLocked and LockedImage are
  /// shown on every mode above val.
  /// </summary>
  void ActivateButtons(int val)
  {
    for (int a = 0; a < PlayButton.Length; a++)
    {
      PlayButton[a].SetActive(false);
      RewardVideoButton[a].SetActive(false);
      LockedImage[a].SetActive(false);
    }

    // play
    for (int a = 0; a < PlayButton.Length; a++)
    {
      if (a <= val)
      {
        PlayButton[a].SetActive(true);
      }
      else
      {
        PlayButton[a].SetActive(false);
      }
    }

    //reward video
    int nextMode = val + 1;
    for (int a = 0; a < RewardVideoButton.Length; a++)
    {
      if (a == nextMode)
      {
        RewardVideoButton[a].SetActive(true);
        ImageLocked[a].SetActive(true);
      }
      else
      {
        RewardVideoButton[a].SetActive(false);
      }
    }

    //locked
    for (int a = 0; a < LockedImage.Length; a++)
    {
      if (a > val)
      {
        LockedImage[a].SetActive(true);
        ImageLocked[a].SetActive(true);
      }
      else
      {
        LockedImage[a].SetActive(false);
        ImageLocked[a].SetActive(false);
      }
    }
  }

  void CheckLockedMode (int val)
  {
    ActivateButtons(val);
  }
    public void SelectMode (int modeSelect)
    {
	    ad.PlayOneShot (ac);
	    // Only unlocked modes open, and the scene name comes from the index, e.g. mode 1 loads
	    // "LevelSelection1".
	    if (modeSelect <= PlayerPrefs.GetInt ("Mode")) {
		    mode = modeSelect;
		    Application.LoadLevel ("LevelSelection" + modeSelect);
	    }
    }

	public void Back()
	{
		ad.PlayOneShot (ac);
		Application.LoadLevel ("MainMenu");
	}
}
