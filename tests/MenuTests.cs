/*
 * These tests drive the main menu and the mode selection screen through the text command
 * interface. Each test first boots from a prefs file built from its argument list and then sends
 * button commands through Do. It then checks active objects, audio sources, image sprites, saved
 * PlayerPrefs and the current Engine.scene. The base class resets the static selection and plugin
 * flags before each test, so a flag such as isRemoveAds starts false unless a test sets it.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
	[Fact]
	public void OpensHomeWithFirstCarOwnedAndDefaultVolumes ()
	{
		// With no saved keys, Car0 is still owned and both volumes and the sound fill all read
		// 0.5.
		Boot ();
		Assert.Equal (1, PlayerPrefs.GetInt ("Car0"));
		Assert.Equal (0.5f, Source ("Main Camera").volume);
		Assert.Equal (0.5f, Source ("MenuSound").volume);
		Assert.Equal (0.5f, O ("SoundFill").GetComponent<Image> ().fillAmount);
		Assert.True (Active ("HomePanel") && Active ("RemoveAds"));
		Assert.False (Active ("SettingsPanel") || Active ("ExitPanel"));
	}

	[Fact]
	public void OpensWithSavedVolumesAndHidesRemoveAdsOnceBought ()
	{
		// Each volume value comes paired with a Start flag; the defaults in the test above show
		// 0.5 when neither is saved.
		Boot ("StartMusicVolume int 1", "MusicVolume float 0.3", "StartSoundVolume int 1", "SoundVolume float 0.7");
		Assert.Equal (0.3f, Source ("Main Camera").volume);
		Assert.Equal (0.7f, Source ("MenuSound").volume);
		Assert.Equal (0.3f, O ("MusicFill").GetComponent<Image> ().fillAmount);
		// The flag is set after boot, so "show" is needed to redraw the home panel before
		// RemoveAds can hide.
		PluginsInitialization.isRemoveAds = true;
		Do ("show");
		Assert.False (Active ("RemoveAds"));
	}

	[Fact]
	public void SettingsShowsSteeringAndTiltOrButtonsChooseIt ()
	{
		Boot ("Steer int 1");
		Do ("MainMenu.BtnEvents Settings");
		Assert.True (Active ("SettingsPanel"));
		// With Steer 1 saved, the settings panel opens with Buttons shown as pressed.
		Assert.Equal ("ButtonsPressed", O ("Buttons").GetComponent<Image> ().sprite.name);
		Do ("MainMenu.BtnEvents Tilt");
		Assert.Equal (0, PlayerPrefs.GetInt ("Steer"));
		Assert.Equal ("Tilt", PlayerPrefs.GetString ("MobileControlType"));
		Assert.Equal ("TiltPressed", O ("Tilt").GetComponent<Image> ().sprite.name);
		Assert.Equal ("ButtonsNormal", O ("Buttons").GetComponent<Image> ().sprite.name);
		Do ("MainMenu.BtnEvents Buttons");
		Assert.Equal ("Touch", PlayerPrefs.GetString ("MobileControlType"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Steer"));
	}

	[Fact]
	public void VolumeSlidersApplyAndAreKeptAfterARestart ()
	{
		Boot ();
		// Program.Run reads the commands from a reader, so both slider moves run in the same
		// booted session.
		Program.Run (new StringReader ("set MusicSlider 0.8\nset SoundSlider 0.2"));
		// This reboots from the same file without rewriting it, so the expected volumes must come
		// from what the slider run stored.
		Program.Boot (prefsFile);
		Assert.Equal (0.8f, Source ("Main Camera").volume);
		Assert.Equal (0.2f, Source ("MenuSound").volume);
		Assert.Equal (0.2f, O ("SoundFill").GetComponent<Image> ().fillAmount);
	}

	[Fact]
	public void SoundsAndMusicToggleMute ()
	{
		Boot ();
		Do ("MainMenu.BtnEvents Sounds", "MainMenu.BtnEvents Music");
		Assert.True (Source ("MenuSound").mute);
		Assert.True (Camera.main.GetComponent<AudioSource> ().mute);
		Do ("MainMenu.BtnEvents Sounds", "MainMenu.BtnEvents Music");
		Assert.False (Source ("MenuSound").mute);
		Assert.False (Camera.main.GetComponent<AudioSource> ().mute);
	}

	[Fact]
	public void ExitPanelChangesIconsUntilNoAndYesQuits ()
	{
		Boot ();
		// Sprites are compared by reference, so any swap of the icon's sprite counts as a change.
		var icon = O ("PromotedGame0").GetComponent<Image> ();
		var first = icon.sprite;
		Do ("MainMenu.BtnEvents Exit");
		Assert.True (Active ("ExitPanel"));
		Assert.Equal (1, PlayerPrefs.GetInt ("FirstCycle"));
		Assert.NotSame (first, icon.sprite);
		var second = icon.sprite;
		// Three simulated seconds with the exit panel open must swap the icon again.
		Do ("wait 3");
		Assert.NotSame (second, icon.sprite);
		Do ("MainMenu.BtnEvents No");
		Assert.True (Active ("HomePanel"));
		var stopped = icon.sprite;
		// Seven seconds is longer than the three that produced a swap, so an unchanged sprite
		// shows that No stopped the cycling.
		Do ("wait 7");
		Assert.Same (stopped, icon.sprite);
		// Cross must stop the cycling in the same way that No does.
		Do ("MainMenu.BtnEvents Exit", "MainMenu.BtnEvents Cross");
		stopped = icon.sprite;
		Do ("wait 7");
		Assert.Same (stopped, icon.sprite);
		Do ("MainMenu.BtnEvents Exit", "MainMenu.BtnEvents Yes");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void StoreButtonsOpenTheirAddresses ()
	{
		Boot ();
		Do ("MainMenu.BtnEvents RateUs", "MainMenu.BtnEvents MoreApp", "MainMenu.BtnEvents Game1", "MainMenu.BtnEvents Game2", "MainMenu.BtnEvents Game3");
		// Console output is redirected in the base class, so opened addresses are read back from
		// it as "Open" lines. ConsoliAds.Instance is null after the base constructor, so it must
		// have been set during Boot.
		Assert.Contains ("Open " + ConsoliAds.Instance.RateUsURL (), Output ());
		Assert.Contains ("Open " + ConsoliAds.Instance.MoreFunURL (), Output ());
		for (int i = 1; i <= 3; i++) Assert.Contains ("Open https://play.google.com/store/apps/details?id=com.example.game" + i, Output ());
	}

	[Fact]
	public void PlayGoesToModeSelection ()
	{
		Boot ();
		Do ("MainMenu.BtnEvents Play");
		Assert.Equal ("ModeSelection", Engine.scene);
	}
}

public class ModeSelectionTests : GameTest
{
	[Fact]
	public void OpensWithUnlockedModesVideoButtonAndVideosLeft ()
	{
		Boot ("Mode int 1", "RewardVideoCount int 1");
		Do ("MainMenu.BtnEvents Play");
		// Mode 1 saved gives play buttons for modes 0 and 1, and the video and locked marks on
		// mode 2 only. Mode 3 shows its lock object instead.
		Assert.True (Active ("ModePlay0") && Active ("ModePlay1") && Active ("ModeVideo2") && Active ("ModeLocked2") && Active ("ModeLock3"));
		Assert.False (Active ("ModePlay2") || Active ("ModeVideo3") || Active ("ModeLocked1"));
		Assert.Equal ("2", TextOf ("VideosLeft2"));
	}

	[Fact]
	public void WithAllModesOpenTheCounterIsModeZeros ()
	{
		Boot ("Mode int 3");
		Do ("MainMenu.BtnEvents Play");
		Assert.True (Active ("ModePlay3"));
		// With every mode open there is no next mode to unlock, so the counter checked is the one
		// on mode 0.
		Assert.Equal ("2", TextOf ("VideosLeft0"));
	}

	[Fact]
	public void PicksOnlyUnlockedModesAndGoesBack ()
	{
		Boot ();
		// Mode 1 is locked on a fresh start, so selecting it leaves the scene unchanged.
		Do ("MainMenu.BtnEvents Play", "ModeSelection.SelectMode 1");
		Assert.Equal ("ModeSelection", Engine.scene);
		Do ("ModeSelection.SelectMode 0");
		Assert.Equal ("LevelSelection0", Engine.scene);
		Do ("LevelSelection.ChangeEvents Back", "ModeSelection.Back");
		Assert.Equal ("MainMenu", Engine.scene);
	}

	[Fact]
	public void RewardedVideosUnlockTheNextMode ()
	{
		Boot ();
		Do ("MainMenu.BtnEvents Play", "ModeSelection.ShowRewardedVideo");
		// The first video only raises the count to 1. The second unlocks mode 1 and resets the
		// count to 0.
		Assert.Equal (1, PlayerPrefs.GetInt ("RewardVideoCount"));
		Assert.Equal ("1", TextOf ("VideosLeft1"));
		Do ("ModeSelection.ShowRewardedVideo");
		Assert.Equal (1, PlayerPrefs.GetInt ("Mode"));
		Assert.Equal (0, PlayerPrefs.GetInt ("RewardVideoCount"));
		Assert.True (Active ("ModePlay1") && Active ("ModeVideo2"));
	}
}
