/*
 * Builds the level list for the mode chosen on the mode screen. It first picks that mode's
 * PlayerPrefs key prefixes, then draws each level's lock state, buttons, best position, medal and
 * best time from them. The highest unlocked level is highlighted first. Tapping an unlocked level
 * stores it in the static levelSelected and loads vehicle selection. A completed rewarded video
 * raises the unlocked level by one and reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ConsoliDLL;

public class LevelSelection : MonoBehaviour
{

	public float best_time;
	public int medals;
	public int index;
	public int currentLevel;
	public GameObject[] medal_images;
	public GameObject AllLevels;
	public Text[] timmer;
	public GameObject[] Medals;
	public Sprite[] pressedLevels;
	public Sprite[] LevelsimpleSprites;
	public Text timeText;
	public GameObject LevelLocked;
	/// <summary>
	/// Read by LevelProgression in the race scene after vehicle selection.
	/// </summary>
	public static int levelSelected;
	public AudioSource ad;
	public AudioClip btnclick;
	public GameObject[] WatchVideoBtns;
	public RectTransform Content;
	/// <summary>
	/// False until the first highlight, so the highlight made on start or after Cross does not also
	/// open the next scene.
	/// </summary>
	bool isLastLevelHighlighted;
	public static bool isTimeUp;
	public Text[] Position;
	public GameObject[] LockedImage;
	public GameObject[] RewardVideoButton;
	public GameObject[] PlayButton;
	string positionPrefName;
	string medalPrefName;
	string timePrefName;
	string levelPrefName;

	void Awake()
	{
		
	}

	void OnEnable()
	{
		if (PluginsInitialization.isPluginInitialized)
		{
			ConsoliAds.Instance.LoadRewarded (3);
		}
		// The event is static, so the handler is removed in OnDisable; otherwise it would keep
		// calling into this object after it is disabled.
		ConsoliAds.onRewardedVideoAdCompletedEvent += SuccessfullyUnlocked;
	}

	void OnDisable () 
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent -= SuccessfullyUnlocked;
	}


	// Use this for initialization
	void Start ()
	{
		// Must run first, since every step below builds its keys from the prefixes set here.
		ModeWisePrefSettings(ModeSelection.mode);
    isTimeUp = false;
    SetTheLastUnlockedLevel();
    SoundVolumeSetting();
		GetAllLevelPositions ();
		GetAllLevelMedals ();
		GetAllLevelBestTime ();
		setLevelPositions ();
		ActivateButtons (PlayerPrefs.GetInt (levelPrefName));
  }

	/// <summary>
	/// With val as the highest unlocked index, levels 0 to val get play buttons, val+1 the video
	/// button and every level above val the lock image; for val 2 that is play on 0 to 2, video on
	/// 3, locks from 3 up. RewardVideoButton and LockedImage must be at least as long as
	/// PlayButton.
	/// </summary>
	void ActivateButtons(int val)
	{
		for (int a = 0; a < PlayButton.Length; a++) 
		{
			PlayButton [a].SetActive (false);
			RewardVideoButton [a].SetActive (false);
			LockedImage [a].SetActive (false);
		}

		// play
		for (int a = 0; a < PlayButton.Length; a++) 
		{
			if(a <= val)
			{
				PlayButton [a].SetActive (true);
			}
			else
			{
				PlayButton [a].SetActive (false);
			}
		}

		//reward video
		int nextLevel = val + 1;
		for (int a = 0; a < RewardVideoButton.Length; a++) 
		{
			if (a == nextLevel) 
			{
				RewardVideoButton [a].SetActive (true);
			} 
			else 
			{
				RewardVideoButton [a].SetActive (false);
			}
		}

		//locked
		for (int a = 0; a < LockedImage.Length; a++) 
		{
			if (a > val) 
			{
				LockedImage [a].SetActive (true);
			} 
			else 
			{
				LockedImage [a].SetActive (false);
			}
		}
	}


	void SuccessfullyUnlocked()
	{ 
		// The flag makes one completed video unlock one level; ShowRewardedVideo clears it when a
		// video is shown.
		if (!PluginsInitialization.isRewarded) {
			PluginsInitialization.isRewarded = true;
			PlayerPrefs.SetInt (levelPrefName, PlayerPrefs.GetInt (levelPrefName) + 1);
			// Reloading the scene redraws the whole list with the new unlock.
			Application.LoadLevel (Application.loadedLevel);
		}
	}

	public void ShowRewardedVideo()
	{
		if (PluginsInitialization.isPluginInitialized)
		{
			ConsoliAds.Instance.ShowRewardedVideo (3);
			PluginsInitialization.isRewarded = false;
		}
	}

	public void ActivateWatchVideoBtns(int val)
	{
		for (int a = 0; a < WatchVideoBtns.Length; a++) {
			if (a == val) {
				WatchVideoBtns [a].SetActive (true);
			} else {
				WatchVideoBtns [a].SetActive (false);
			}
		}
	}

	void ModeWisePrefSettings(int val)
	{
		switch(val)
		{
		case 0:
			positionPrefName = "CPosition";
			medalPrefName = "CMedals";
			timePrefName = "CTime";
			levelPrefName = "CLevel";
			break;

		case 2:
			positionPrefName = "EPosition";
			medalPrefName = "EMedals";
			timePrefName = "ETime";
			levelPrefName = "ELevel";
			break;

		case 1:
			positionPrefName = "CPPosition";
			medalPrefName = "CPMedals";
			timePrefName = "CPTime";
			levelPrefName = "CPLevel";
			break;

		case 3:
			positionPrefName = "SPosition";
			medalPrefName = "SMedals";
			timePrefName = "STime";
			levelPrefName = "SLevel";
			break;
		}
	}

	void GetAllLevelPositions()
	{
		for (int a = 0; a < AllLevels.transform.childCount; a++) 
		{
			string pos = PlayerPrefs.GetString (positionPrefName + a);
			Position [a].text = pos;
			Debug.Log (pos);
		}
	}

	void GetAllLevelMedals()
	{
		for (int a = 0; a < AllLevels.transform.childCount; a++) 
		{
			// Stored medals 1 and 3 are swapped to pick the child to show: 1 shows child 3, 3
			// shows child 1, while 0 (no medal) and 2 keep their index.
			int val = PlayerPrefs.GetInt (medalPrefName + a);
			if (val == 1) {
				val = 3;
			} else if (val == 3) {
				val = 1;
			}
			Medals [a].transform.GetChild (val).gameObject.SetActive (true);
			Debug.Log (val);
		}
	}

	void GetAllLevelBestTime()
	{
		for (int a = 0; a < AllLevels.transform.childCount; a++) 
		{
			if (PlayerPrefs.HasKey (timePrefName + a)) 
			{
				// Stored times are whole seconds: 125 gives 2 minutes and 5 seconds, shown as
				// "02:05". Levels with no stored time keep their text.
				int minutes = Mathf.FloorToInt (PlayerPrefs.GetInt (timePrefName + a) / 60f);
				int seconds = Mathf.FloorToInt (PlayerPrefs.GetInt (timePrefName + a) - minutes * 60);
				timmer [a].text = string.Format ("{00:00}:{01:00}", minutes, seconds);
			}
		}
	}

	void SoundVolumeSetting()
	{
		// The Start flags are set by the main menu sliders; until a slider has moved, 0.5 is used.
		if (PlayerPrefs.GetInt ("StartMusicVolume") == 1) {
			Camera.main.GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat ("MusicVolume");
		} else {
			Camera.main.GetComponent<AudioSource> ().volume = 0.5f;
		}
		if (PlayerPrefs.GetInt ("StartSoundVolume") == 1) {
			ad.volume = PlayerPrefs.GetFloat ("SoundVolume");
		} else {
			ad.volume = 0.5f;
		}
	}


	void SetTheLastUnlockedLevel()
  {
    // Highest unlocked level index, 0 when nothing is saved yet.
    currentLevel = PlayerPrefs.GetInt (levelPrefName);

    lockedLevels (currentLevel);

    makeLevelSelected (currentLevel);
    ShowLevelSelectedSprite (currentLevel);

  }

  public void ShowLevelSelectedSprite(int val)
  {
    for(int a = 0; a < LevelsimpleSprites.Length; a++)
    {
      if(a == val)
      {
        AllLevels.transform.GetChild (a).GetComponent<Image> ().sprite = pressedLevels [a];
      }
      else
      {
        AllLevels.transform.GetChild (a).GetComponent<Image>().sprite = LevelsimpleSprites[a];
      }
    }
  }

	public void setLevelPositions()
	{
		if (PlayerPrefs.GetInt(levelPrefName) > 2) 
		{	
			// Once more than three levels are unlocked, the list content's left offset moves to
			// -500.
			Content.offsetMin = new Vector2 (-500f, Content.offsetMin.y);
			Content.offsetMax = new Vector2 (0f, Content.offsetMax.y);
		}
	}

  public void lockedLevels(int val)
  {
    for(int a = 0; a < AllLevels.transform.childCount; a++)
    {
      // Each level's first child is hidden for unlocked levels and shown for locked ones.
      if(a <= val)
      {
        AllLevels.transform.GetChild (a).GetChild (0).gameObject.SetActive (false);
      }
      else
      {
        AllLevels.transform.GetChild (a).GetChild (0).gameObject.SetActive (true);
      }
    }
  }

	/// <summary>
	/// The first call, from Start or the Cross button, only highlights; later calls, from taps, also
	/// play the click and open car selection.
	/// </summary>
	public void makeLevelSelected(int level_no)
	{
		int val = PlayerPrefs.GetInt (levelPrefName);
		// Taps on levels above the highest unlocked one are ignored.
		if (level_no <= val)
		{
			if (isLastLevelHighlighted) {
				ShowLevelSelectedSprite (level_no);
				index = level_no;
				Select ();
			} else {
				ShowLevelSelectedSprite (level_no);
				index = level_no;
			}
			isLastLevelHighlighted = true;
		}
	}

	public void Select()
	{
		ad.PlayOneShot (btnclick);		
		// Only unlocked levels pass through; any other index shows the locked message instead.
		if (index <= currentLevel) {
			levelSelected = index;
			SceneManager.LoadScene ("VehicleSelection");
		} else {
			LevelLocked.SetActive (true);
		}
	}

	public void ChangeEvents(string name)
	{
		ad.PlayOneShot (btnclick);
		if (name == "Cross") {
			LevelLocked.SetActive (false);
			// Clearing the flag makes the call below only highlight, without loading a scene.
			isLastLevelHighlighted = false;
			SetTheLastUnlockedLevel ();
		} else if (name == "Back") {
			SceneManager.LoadScene ("ModeSelection");
		}
	}

}
