/*
 * Runs the main menu. It restores saved volumes and mute states, switches between its panels, and
 * saves setting changes to PlayerPrefs for later scenes. The StartMusicVolume and StartSoundVolume
 * flags record that a slider has been moved; until then 0.5 is used. The mute keys hold 1 for
 * muted.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ConsoliDLL;

public class MainMenu : MonoBehaviour {

	public GameObject[] panels;
	public GameObject[] steeringControls;
	public AudioSource ad;
	public AudioClip ac;
	public Sprite[] pressedSprites;
	public GameObject btn;
	public Slider musics;
	public Slider sounds;
	public static float musicVolume;
	public static float soundVolume;
	public Image SoundSliderImage;
	public Image MusicSliderImage;


	void Awake()
	{
		// From the first launch on, Car0 is kept at 1.
		if (PlayerPrefs.GetInt ("Car0") == 0) 
		{
			PlayerPrefs.SetInt ("Car0", 1);
		}
	}

	void Start()
	{
		// Update also hides this button if the flag becomes true while the menu is open.
		if (PluginsInitialization.isRemoveAds) {
			btn.SetActive (false);
		}
		SoundVolumeSetting ();
		// A stored 1 means muted, matching the toggles in BtnEvents.
		ad.mute = PlayerPrefs.GetInt ("SoundSystem") == 1;
		Camera.main.GetComponent<AudioSource> ().mute = PlayerPrefs.GetInt ("MusicSystem") == 1;
		// SoundVolumeSetting only applies stored volumes once a slider has moved, so the defaults
		// are filled in here.
		if (PlayerPrefs.GetInt ("StartMusicVolume") == 0) {
			Camera.main.GetComponent<AudioSource> ().volume = 0.5f;
			musics.value = 0.5f;
		}
		if (PlayerPrefs.GetInt ("StartSoundVolume") == 0) {
			ad.volume = 0.5f;
			sounds.value = 0.5f;
			SoundSliderImage.fillAmount = 0.5f;
		}
		activatingPanels (0);
	}

	void activatingPanels(int val)
	{
		// Only one panel is shown: 0 is the main panel, 1 settings and 2 the exit prompt.
		for (int a = 0; a < panels.Length; a++) 
		{
			if (a == val) {
				panels [a].SetActive (true);
			} else {
				panels [a].SetActive (false);
			}
		}
	}

	public void onMusicVolumeChange()
	{
		// Setting the flag makes this and later scenes use MusicVolume instead of the 0.5 default.
		PlayerPrefs.SetInt ("StartMusicVolume",1);
		Camera.main.GetComponent<AudioSource> ().volume = musics.value;
		MusicSliderImage.fillAmount = musics.value;
		PlayerPrefs.SetFloat ("MusicVolume",musics.value);
	}

	public void onSoundVolumeChange()
	{
		PlayerPrefs.SetInt ("StartSoundVolume",1);
		ad.volume = sounds.value;
		SoundSliderImage.fillAmount = sounds.value;
		PlayerPrefs.SetFloat ("SoundVolume",sounds.value);
	}

	void SoundVolumeSetting()
	{
		if (PlayerPrefs.GetInt ("StartMusicVolume") == 1) {
			Camera.main.GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat ("MusicVolume");
			musics.value = PlayerPrefs.GetFloat ("MusicVolume");
			MusicSliderImage.fillAmount = PlayerPrefs.GetFloat ("MusicVolume");
		}
		if (PlayerPrefs.GetInt ("StartSoundVolume") == 1) {
			ad.volume = PlayerPrefs.GetFloat ("SoundVolume");
			sounds.value = PlayerPrefs.GetFloat ("SoundVolume");
			SoundSliderImage.fillAmount = PlayerPrefs.GetFloat ("SoundVolume");
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (PluginsInitialization.isRemoveAds && btn.activeSelf) {
			btn.SetActive (false);
		}
	}

	public void BtnEvents(string name)
	{
		ad.PlayOneShot (ac);
		if (name == "Play") {
			SceneManager.LoadScene ("ModeSelection");
		} else if (name == "RateUs") {
			Application.OpenURL (ConsoliAds.Instance.RateUsURL());
		} else if (name == "MoreApp") {
			Application.OpenURL (ConsoliAds.Instance.MoreFunURL());
		} else if (name == "Game1") {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.game1");			
		} else if (name == "Game2") {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.game2");
		} else if (name == "Game3") {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.game3");
		} else if (name == "Settings") {
			// Redraws the steering buttons from the saved choice before the settings panel
			// appears.
			SteerControlsSet (PlayerPrefs.GetInt ("Steer"));
			activatingPanels (1);
		} else if (name == "Exit") {
			AllGameIcons.instance.ChangeRandomIcons ();
			activatingPanels (2);
			PlayerPrefs.SetInt ("FirstCycle", 1);
		} else if (name == "Yes") {
			Application.Quit ();
		} else if (name == "No") {
			AllGameIcons.instance.StopChangingIcons ();
			activatingPanels (0);
		} else if (name == "Cross") {
			AllGameIcons.instance.StopChangingIcons ();
			activatingPanels (0);
		} else if(name == "Tilt")
		{
			SteerControlsSet (0);
			PlayerPrefs.SetString ("MobileControlType","Tilt");
		}
		else if(name == "Buttons")
		{
			PlayerPrefs.SetString ("MobileControlType","Touch");
			SteerControlsSet(1);
		}
		else if(name == "Sounds")
		{
			// Toggles between 0 and 1; any other stored value is left unchanged.
			if (PlayerPrefs.GetInt ("SoundSystem") == 0) {
				PlayerPrefs.SetInt ("SoundSystem", 1);
				ad.mute = true;
			} else if (PlayerPrefs.GetInt ("SoundSystem") == 1) {
				PlayerPrefs.SetInt ("SoundSystem", 0);
				ad.mute = false;
			}
		}
		else if(name == "Music")
		{
			if (PlayerPrefs.GetInt ("MusicSystem") == 0) {
				PlayerPrefs.SetInt ("MusicSystem", 1);
				Camera.main.GetComponent<AudioSource> ().mute = true;
			} else if (PlayerPrefs.GetInt ("MusicSystem") == 1) {
				PlayerPrefs.SetInt ("MusicSystem", 0);
				Camera.main.GetComponent<AudioSource> ().mute = false;
			}
		}
	}

	public void SteerControlsSet(int val)
	{
		// Steer 0 is tilt and 1 buttons; LevelProgression reads it again when a race starts.
		PlayerPrefs.SetInt ("Steer",val);
		// steeringControls and pressedSprites share indexes; the chosen button gets its pressed
		// sprite and the rest their disabled sprite.
		for(int a = 0; a < steeringControls.Length; a++)
		{
			if (a == val) {
				steeringControls [a].GetComponent<Image> ().sprite = pressedSprites [a];
			} else {
				steeringControls [a].GetComponent<Image> ().sprite = steeringControls [a].GetComponent<Button> ().spriteState.disabledSprite;
			}
		}
	}
}
