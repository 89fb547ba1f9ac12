/*
 * Runs one race scene from setup to result. It copies the mode, level and car picked in earlier
 * scenes, gives that car to the chosen level's race manager and switches the level on, then drives
 * the pause, result and rate-us panels. Progress is saved in PlayerPrefs under a per-mode key
 * prefix plus the level index, so ModeWisePrefsName must run before any result method saves.
 * Outside callers report medal, position, time and cash, and LevelCompleteBox then unlocks the
 * next level or mode after a delay.
 */
using UnityEngine;
using RGSK;
using UnityEngine.UI;
using ConsoliDLL;


[System.Serializable]
public class AllLevels
{
	/// <summary>
	/// Level objects for one mode, indexed by level number; only the selected one is activated.
	/// </summary>
	public GameObject[] Levels;
}

public class LevelProgression : MonoBehaviour 
{

	public GameObject[] PlayerCarsPrefab;
	public int modeSelected;
	public int levelSelected;
	public int carSelected;
	public GameObject[] medals;
	public Text FailTimer;
    public Text FailPos;
	public Text LevelCompPos;
	public Text LevelCompTime;
	public Text LevelCompCash;
	public GameObject RateUsDialogueBox;
	public GameObject[] Panels;
	public GameObject[] PauseControls;
	public Sprite[] pressedSprites;
	public bool isPause;
	public MobileControlManager mcm;
	public int totalModes;
	public static LevelProgression instance;
	/// <summary>
	/// Indexed first by mode, then by level; both come from the selection scenes and must be in
	/// range or Start throws.
	/// </summary>
	public AllLevels[] mode;
	string levelPrefName;
	string MedalPrefName;
	string PositionPrefName;
	string TimePrefName;

	void Awake()
	{
		// These statics are copied once here and not read again during the race.
		modeSelected = ModeSelection.mode;
		levelSelected = LevelSelection.levelSelected;
		carSelected = CarSelection.selectedCar;

		instance = this;
		// activatingControls looks up the object tagged Player, so it runs one second later, after
		// Start has activated the chosen level.
		Invoke("starting",1f);
	}

	void starting()
	{
		ModeWisePrefsName (modeSelected);
		activatingControls(PlayerPrefs.GetInt("Steer"));
	}
		
	void Start()
	{
		Debug.Log (PlayerPrefs.GetInt("CMedals"+levelSelected));
		// The car is assigned while the level is still inactive, so the race manager already holds
		// it when the level is switched on below.
		mode[modeSelected].Levels[levelSelected].GetComponent<RaceManager> ().playerCar = PlayerCarsPrefab [carSelected];
		mode [modeSelected].Levels [levelSelected].SetActive (true);
	}

	void ModeWisePrefsName(int val)
	{
		// This mode-to-prefix table matches the one in LevelSelection, so both scenes read and
		// write the same keys.
		switch(val)
		{
		case 0:
			levelPrefName = "CLevel";
			MedalPrefName = "CMedals";
			PositionPrefName = "CPosition";
			TimePrefName = "CTime";
			break;

		case 2:
			levelPrefName = "ELevel";
			MedalPrefName = "EMedals";
			PositionPrefName = "EPosition";
			TimePrefName = "ETime";
			break;

		case 1:
			levelPrefName = "CPLevel";
			MedalPrefName = "CPMedals";
			PositionPrefName = "CPPosition";
			TimePrefName = "CPTime";
			break;

		case 3:
			levelPrefName = "SLevel";
			MedalPrefName = "SMedals";
			PositionPrefName = "SPosition";
			TimePrefName = "STime";
			break;
		}
	}

	void RateUsDialogue()
	{
		// Shown only after level index 2 while the RateUs flag is 0; the RateUs and LikeIt buttons
		// set it to 1, so it does not appear again.
		if (levelSelected == 2 && PlayerPrefs.GetInt ("RateUs") == 0) {
			RateUsDialogueBox.SetActive (true);
		}
	}

	public void LevelCompleteBox()
	{
		RateUsDialogue ();
		Sounds.instance.StopGPMusic ();
		Sounds.instance.StopPauseSound ();
		Sounds.instance.PlayLevelComSound ();
		Sounds.instance.MuteCarSounds ();
		Invoke ("LevelCompDelay",4f);
	}

	void LevelCompDelay()
	{
		// Level 4 is the last of a mode; finishing it in the mode whose index equals totalModes
		// shows panel 4 instead of the usual result panel.
		if (modeSelected == totalModes && levelSelected == 4) {
			AllGameIcons.instance.ChangeRandomIcons ();
			ActivatingMyPanels (4);
		}
		else 
		{
			// Unlocks only when the highest unlocked level is beaten: with 2 stored, finishing
			// level 2 stores 3, while replaying level 1 changes nothing.
			if (levelSelected == PlayerPrefs.GetInt (levelPrefName) && levelSelected < 4) {
				PlayerPrefs.SetInt (levelPrefName, PlayerPrefs.GetInt (levelPrefName) + 1);
			} else if (levelSelected == 4 && modeSelected == PlayerPrefs.GetInt ("Mode")) {
				PlayerPrefs.SetInt ("Mode", modeSelected + 1);
			}
			ActivatingMyPanels(2);
		}
	}

	public void btnEvents(string name)
	{
		Sounds.instance.PlayBtnClick ();
		if (name == "Pause") {
			ActivatingMyPanels(1);
			GameObject.FindWithTag ("Player").GetComponent<PlayerControl> ().isPause = true;
			Sounds.instance.StopGPMusic ();
			Sounds.instance.PlayPauseSound ();
			Sounds.instance.MuteCarSounds ();
			// Every exit from pause below sets the scale back to 1, because the value carries over
			// into newly loaded scenes.
			Time.timeScale = 0;
		}
		else if(name == "Resume")
		{
			ActivatingMyPanels(0);
			Time.timeScale = 1;
			AudioListener.volume = 1;
			GameObject.FindWithTag ("Player").GetComponent<PlayerControl> ().isPause = false;
			Sounds.instance.StopPauseSound ();
			Sounds.instance.PlayGPMusic ();
			Sounds.instance.UnMuteCarSounds ();
		}
		else if(name == "Buttons")
		{
			PlayerPrefs.SetString ("MobileControlType","Touch");				
			activatingControls(1);
		}
		else if(name == "Tilt")
		{
			PlayerPrefs.SetString ("MobileControlType","Tilt");
			activatingControls(0);
		}
		else if(name == "Home")
		{
			Time.timeScale = 1;
			Application.LoadLevel ("MainMenu");
		}
		else if(name == "Restart")
		{
			Time.timeScale = 1;
			Application.LoadLevel (Application.loadedLevel);
		}
		else if (name == "Next") {
			Time.timeScale = 1;
			// After the last level the player returns to mode choice; otherwise the scene name
			// comes from the mode, e.g. mode 2 loads "LevelSelection2".
			if (levelSelected == 4) {
				Application.LoadLevel ("ModeSelection");
			} else {
				Application.LoadLevel ("LevelSelection" + modeSelected);
			}
		} else if (name == "RateUs") {
			Application.OpenURL (ConsoliAds.Instance.RateUsURL());
			PlayerPrefs.SetInt ("RateUs", 1);
		} else if (name == "LikeIt") {
			Application.OpenURL (ConsoliAds.Instance.RateUsURL());
			PlayerPrefs.SetInt ("RateUs", 1);
			RateUsDialogueBox.SetActive (false);
		} else if (name == "Dismiss") {
			RateUsDialogueBox.SetActive (false);
		}
	}

	public void ActivatingMyPanels(int val)
	{
		// Shows only the panel at val: resume uses 0, pause 1, completion 2, and the end of the
		// final mode 4.
		for (int a = 0; a < Panels.Length; a++) 
		{
			if (a == val) {
				Panels [a].SetActive (true);
			} else {
				Panels [a].SetActive (false);
			}
		}
	}

	/// <summary>
	/// val 0 stores Tilt and any other value Touch; starting rereads Steer when the next race
	/// begins.
	/// </summary>
	public void activatingControls(int val)
	{
		PlayerPrefs.SetInt ("Steer",val);
		if(val == 0)
		{
			PlayerPrefs.SetString ("MobileControlType","Tilt");
		}
		else
		{
			PlayerPrefs.SetString ("MobileControlType","Touch");
		}
		GameObject.FindWithTag ("Player").GetComponent<PlayerControl> ().inputType = PlayerControl.InputTypes.Mobile;

		for(int a = 0; a < PauseControls.Length; a++)
		{
			if (a == val) {
				PauseControls [a].GetComponent<Image> ().sprite = pressedSprites [a];
			} else {
				PauseControls [a].GetComponent<Image> ().sprite = PauseControls [a].GetComponent<Button> ().spriteState.disabledSprite;
			}
		}
		mcm.UpdateControls (GameObject.FindWithTag ("Player").GetComponent<PlayerControl>());
	}

	public void LevelCompleteMedals(int val)
	{
		// A stored 0 means no medal yet, so the first result always saves; after that only a lower
		// value replaces it, e.g. stored 2 with val 1 saves 1.
		if (PlayerPrefs.GetInt (MedalPrefName+levelSelected) == 0)
		{
			PlayerPrefs.SetInt(MedalPrefName+levelSelected,val);
		}
		else if(val < PlayerPrefs.GetInt(MedalPrefName+levelSelected))
		{
			PlayerPrefs.SetInt(MedalPrefName+levelSelected,val);
		}
		// val is 1-based, so it must lie between 1 and medals.Length.
		medals [val-1].SetActive (true);
	}

	public void LevelCompletePositions(int rank,string pos)
	{
		if (PlayerPrefs.HasKey (PositionPrefName + levelSelected)) 
		{
			if (rank < PlayerPrefs.GetInt (MedalPrefName + levelSelected)) 
			{
				PlayerPrefs.SetString (PositionPrefName + levelSelected, pos);
			} 
		} 
		else 
		{
			PlayerPrefs.SetString (PositionPrefName + levelSelected, pos);
		}
		LevelCompPos.text = pos;
	}

	public void LevelCompleteTime(int time,string timeFormat)
	{
		if (PlayerPrefs.HasKey (TimePrefName + levelSelected)) 
		{
			// Lower times win: a stored 130 is replaced by 125 but kept against 140.
			if (time < PlayerPrefs.GetInt (TimePrefName + levelSelected)) 
			{
				PlayerPrefs.SetInt (TimePrefName + levelSelected, time);
			}
		} 
		else 
		{
			PlayerPrefs.SetInt (TimePrefName + levelSelected, time);
		}
		LevelCompTime.text = timeFormat;
	}

	public void LevelCompleteReward(string cash)
	{
		LevelCompCash.text = cash;
	}

	public void LevelFailProps(string pos,string time)
	{
		RateUsDialogue ();
		FailPos.text = pos; 
		FailTimer.text = time;
		Sounds.instance.StopGPMusic ();
		Sounds.instance.StopPauseSound ();
		Sounds.instance.PlayLevelFailedSound ();
        Sounds.instance.MuteCarSounds();


	}




    // Update is called once per frame
    void Update () {
		
	}
}
