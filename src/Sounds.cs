/*
 * Sets the race's volumes once at Start, then plays, stops or mutes sources on request. Camera
 * music takes MusicVolume, and the pause, complete, fail and click sources take SoundVolume, each
 * only when its Start…Volume flag is 1; otherwise 0.5 is used. Camera.main and the Player-tagged
 * car are looked up at every call, so each must be active then.
 */
using UnityEngine;

/// <summary>
/// The race's sounds: the camera's music, the pause, complete, fail and click sources, and the
/// Player car's own sound.
/// </summary>
public class Sounds : MonoBehaviour {

	public static Sounds instance;
	public AudioSource PauseSound;
	public AudioSource LevelComSound;
	public AudioSource LevelFailedSound;
	public AudioSource BtnClick;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		float sound = 0.5f;
		// A missing flag reads as 0, so 0.5 is used even when a volume is stored.
		if (PlayerPrefs.GetInt ("StartMusicVolume") == 1) {
			Camera.main.GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat ("MusicVolume");
		} else {
			Camera.main.GetComponent<AudioSource> ().volume = 0.5f;
		}
		if (PlayerPrefs.GetInt ("StartSoundVolume") == 1) {
			sound = PlayerPrefs.GetFloat ("SoundVolume");
		}
		PauseSound.volume = sound;
		LevelComSound.volume = sound;
		LevelFailedSound.volume = sound;
		BtnClick.volume = sound;
	}

	public void StopGPMusic ()
	{
		Camera.main.GetComponent<AudioSource> ().Stop ();
	}

	public void PlayGPMusic ()
	{
		Camera.main.GetComponent<AudioSource> ().Play ();
	}

	public void StopPauseSound ()
	{
		PauseSound.Stop ();
	}

	public void PlayPauseSound ()
	{
		PauseSound.Play ();
	}

	public void PlayLevelComSound ()
	{
		LevelComSound.Play ();
	}

	public void PlayLevelFailedSound ()
	{
		LevelFailedSound.Play ();
	}

	public void PlayBtnClick ()
	{
		BtnClick.Play ();
	}

	public void MuteCarSounds ()
	{
		GameObject.FindWithTag ("Player").GetComponent<AudioSource> ().mute = true;
	}

	public void UnMuteCarSounds ()
	{
		GameObject.FindWithTag ("Player").GetComponent<AudioSource> ().mute = false;
	}
}
