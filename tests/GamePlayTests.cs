/*
 * Drives the GamePlay scene through the host's text commands, calling LevelProgression's methods
 * as the racing kit would. After each step it checks panels, time scale, sounds, controls and
 * saved prefs. The complete panel appears on a delayed call, so tests wait in game seconds, and a
 * pause, which stops scaled time, holds that call back.
 */
using RGSK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GamePlayTests : GameTest
{
	void Finish (int medal, int rank, int time)
	{
		// Reports place, medal, time and reward in that order, then opens the complete box. "wait
		// 4" runs 128 frames, enough for the delayed panel.
		Do ("LevelProgression.LevelCompletePositions " + rank + " P" + rank, "LevelProgression.LevelCompleteMedals " + medal,
			"LevelProgression.LevelCompleteTime " + time + " T" + time, "LevelProgression.LevelCompleteReward 500",
			"LevelProgression.LevelCompleteBox", "wait 4");
	}

	[Fact]
	public void RaceStartsWithTheChosenModeLevelAndCarAndSetsControls ()
	{
		// The assertions show mode 1, level 3 and car 2 being raced, with Steer 0 giving tilt
		// controls.
		Race (1, 3, 2, "Steer int 0");
		Assert.True (Active ("Mode1Level3") && Active ("PlayerCar2"));
		Assert.False (Active ("Mode0Level0") || Active ("PlayerCar0"));
		Assert.Same (O ("PlayerCar2"), GameObject.FindWithTag ("Player"));
		Assert.True (Active ("TiltControls"));
		Assert.False (Active ("TouchControls"));
		Assert.Equal ("TiltPressed", O ("PauseTilt").GetComponent<Image> ().sprite.name);
		Assert.Equal (PlayerControl.InputTypes.Mobile, O ("PlayerCar2").GetComponent<PlayerControl> ().inputType);
	}

	[Fact]
	public void ControlsWaitOneSecondForThePlayerCar ()
	{
		Boot ("Steer int 1");
		Do ("MainMenu.BtnEvents Play", "ModeSelection.SelectMode 0", "LevelSelection.makeLevelSelected 0", "CarSelection.Play", "show");
		Assert.False (Active ("TouchControls"));
		// "wait 1" is 32 frames. Touch controls are absent right after the car is chosen and
		// present after one game second.
		Do ("wait 1");
		Assert.True (Active ("TouchControls"));
	}

	[Fact]
	public void PauseAndResume ()
	{
		Race (0, 0, 0, "StartSoundVolume int 1", "SoundVolume float 0.4");
		Assert.Equal (0.4f, Source ("PauseSound").volume);
		Do ("LevelProgression.btnEvents Pause");
		Assert.True (Active ("PausePanel"));
		Assert.False (Active ("RacePanel"));
		Assert.Equal (0, Time.timeScale);
		Assert.True (O ("PlayerCar0").GetComponent<PlayerControl> ().isPause);
		Assert.False (Camera.main.GetComponent<AudioSource> ().isPlaying);
		Assert.True (Source ("PauseSound").isPlaying && Source ("PlayerCar0").mute && Source ("ClickSound").isPlaying);
		Do ("LevelProgression.btnEvents Resume");
		Assert.True (Active ("RacePanel"));
		Assert.Equal (1, Time.timeScale);
		Assert.False (O ("PlayerCar0").GetComponent<PlayerControl> ().isPause);
		Assert.True (Camera.main.GetComponent<AudioSource> ().isPlaying);
		Assert.False (Source ("PauseSound").isPlaying || Source ("PlayerCar0").mute);
	}

	[Fact]
	public void PauseFreezesTheDelayedCompletePanel ()
	{
		Race (0, 0);
		// At timeScale 0 the engine clock stops, so six seconds of waiting cannot bring the
		// delayed panel. After Resume, four seconds can.
		Do ("LevelProgression.LevelCompleteBox", "LevelProgression.btnEvents Pause", "wait 6");
		Assert.False (Active ("CompletePanel"));
		Do ("LevelProgression.btnEvents Resume", "wait 4");
		Assert.True (Active ("CompletePanel"));
	}

	[Fact]
	public void SwitchesControlsFromThePausePanel ()
	{
		Race (0, 0, 0, "Steer int 0");
		// Choosing Buttons stores Steer 1 and "Touch" and swaps the pressed sprite. The controls
		// themselves change only on Resume.
		Do ("LevelProgression.btnEvents Pause", "LevelProgression.btnEvents Buttons");
		Assert.Equal (1, PlayerPrefs.GetInt ("Steer"));
		Assert.Equal ("Touch", PlayerPrefs.GetString ("MobileControlType"));
		Assert.Equal ("ButtonsPressed", O ("PauseButtons").GetComponent<Image> ().sprite.name);
		Assert.Equal ("PauseTiltNormal", O ("PauseTilt").GetComponent<Image> ().sprite.name);
		Do ("LevelProgression.btnEvents Resume");
		Assert.True (Active ("TouchControls"));
		Do ("LevelProgression.btnEvents Tilt");
		Assert.True (Active ("TiltControls"));
	}

	[Fact]
	public void FinishShowsResultsThenTheCompletePanelAndUnlocksTheNextLevel ()
	{
		Race (0, 0);
		Finish (2, 2, 95);
		Assert.True (Active ("Silver") && Active ("CompletePanel"));
		Assert.Equal ("P2", TextOf ("CompletePlace"));
		Assert.Equal ("T95", TextOf ("CompleteTime"));
		Assert.Equal ("500", TextOf ("CompleteCash"));
		Assert.True (Source ("LevelCompleteSound").isPlaying && Source ("PlayerCar0").mute);
		Assert.False (Camera.main.GetComponent<AudioSource> ().isPlaying);
		Assert.Equal (1, PlayerPrefs.GetInt ("CLevel"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Mode"));
	}

	[Fact]
	public void RecordsKeepTheBestMedalPlaceAndTime ()
	{
		// Three finishes of one level: silver in 2nd at 95, gold in 1st at 80, bronze in 3rd at
		// 120. The stored record is medal 1, P1 and 80, so a lower value counts as better for
		// each.
		Race (1, 0);
		Finish (2, 2, 95);
		Do ("LevelProgression.btnEvents Restart", "wait 1");
		Finish (1, 1, 80);
		Do ("LevelProgression.btnEvents Restart", "wait 1");
		Finish (3, 3, 120);
		Assert.Equal (1, PlayerPrefs.GetInt ("CPMedals0"));
		Assert.Equal ("P1", PlayerPrefs.GetString ("CPPosition0"));
		Assert.Equal (80, PlayerPrefs.GetInt ("CPTime0"));
	}

	[Fact]
	public void OnlyTheNewestLevelUnlocksAndTheLastLevelUnlocksTheNextMode ()
	{
		// With CLevel already 3, winning level 1 leaves it at 3. Winning level 4, the last of
		// five, sets CLevel 4 and moves Mode to 1.
		Race (0, 1, 0, "CLevel int 3");
		Finish (1, 1, 60);
		Assert.Equal (3, PlayerPrefs.GetInt ("CLevel"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Mode"));
		Race (0, 4);
		Finish (1, 1, 60);
		Assert.Equal (4, PlayerPrefs.GetInt ("CLevel"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Mode"));
		Assert.True (Active ("CompletePanel"));
	}

	[Fact]
	public void TheLastModesLastLevelShowsAllModesDone ()
	{
		Race (3, 4);
		var icon = O ("PromotedGame0").GetComponent<Image> ();
		var first = icon.sprite;
		Finish (1, 1, 60);
		Assert.True (Active ("AllModesDonePanel"));
		Assert.False (Active ("CompletePanel"));
		// ChangeIcons always moves to a different icon, so a new sprite is certain, not left to
		// chance.
		Assert.NotSame (first, icon.sprite);
		Assert.Equal (3, PlayerPrefs.GetInt ("Mode"));
	}

	[Fact]
	public void FailShowsPlaceTimeAndSound ()
	{
		Race (0, 0);
		Do ("LevelProgression.LevelFailProps 4th 02:10");
		Assert.Equal ("4th", TextOf ("FailPlace"));
		Assert.Equal ("02:10", TextOf ("FailTime"));
		Assert.True (Source ("LevelFailedSound").isPlaying && Source ("PlayerCar0").mute);
		Assert.False (Camera.main.GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void RateUsDialogAtLevelTwo ()
	{
		Race (0, 1);
		Do ("LevelProgression.LevelCompleteBox");
		Assert.False (Active ("RateUsDialogue"));
		Race (0, 2);
		Do ("LevelProgression.LevelFailProps 4th 02:10");
		Assert.True (Active ("RateUsDialogue"));
		Do ("LevelProgression.btnEvents Dismiss");
		Assert.False (Active ("RateUsDialogue"));
		Do ("LevelProgression.btnEvents RateUs");
		Assert.Contains ("Open " + ConsoliAds.Instance.RateUsURL (), Output ());
		Assert.Equal (1, PlayerPrefs.GetInt ("RateUs"));
		Do ("LevelProgression.btnEvents Restart", "wait 1", "LevelProgression.LevelCompleteBox");
		Assert.False (Active ("RateUsDialogue"));
		PlayerPrefs.SetInt ("RateUs", 0);
		// With RateUs reset to 0 the dialog reappears, and LikeIt closes it while storing 1.
		Do ("LevelProgression.LevelCompleteBox", "LevelProgression.btnEvents LikeIt");
		Assert.False (Active ("RateUsDialogue"));
		Assert.Equal (1, PlayerPrefs.GetInt ("RateUs"));
	}

	[Fact]
	public void HomeRestartAndNext ()
	{
		Race (2, 1);
		Do ("LevelProgression.btnEvents Pause", "LevelProgression.btnEvents Restart");
		Assert.Equal ("GamePlay", Engine.scene);
		Assert.Equal (1, Time.timeScale);
		// Next from a middle level goes to that mode's level-selection scene (LevelSelection2).
		// From the last level it goes to ModeSelection.
		Do ("LevelProgression.btnEvents Next");
		Assert.Equal ("LevelSelection2", Engine.scene);
		Race (2, 4);
		Do ("LevelProgression.btnEvents Next");
		Assert.Equal ("ModeSelection", Engine.scene);
		Race (0, 0);
		Do ("LevelProgression.btnEvents Pause", "LevelProgression.btnEvents Home");
		Assert.Equal ("MainMenu", Engine.scene);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void WallRespawnsThePlayerAndOpponents ()
	{
		Race (0, 0);
		// Each collision reaches the Wall's script with the car as the Collision's object, and the
		// respawn calls log it.
		Do ("collide Wall PlayerCar0", "collide Wall Opponent");
		Assert.Contains ("PlayerCar0 respawned", Output ());
		Assert.Contains ("Opponent respawned", Output ());
	}

	[Fact]
	public void MapPathShowsAndCheckpointLogsEntries ()
	{
		Race (0, 0);
		Assert.True (Active ("MapPath"));
		// The checkpoint's OnTriggerEnter receives the car's Collider, which the trigger command
		// adds if the car has none.
		Do ("trigger Checkpoint PlayerCar0");
		Assert.Contains ("Entry", Output ());
	}
}
