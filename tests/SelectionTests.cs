/*
 * These tests open level selection and vehicle selection through the same menu commands a player
 * would use. They check locks, medals, times, places, scrolling and car purchase. Level keys carry
 * a per-mode prefix, C, CP, E or S for modes 0 to 3, so each mode's progress is seeded under its
 * own names. Vehicle tests check the car carousel, cash, and the path on to the Loading and
 * GamePlay scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectionTests : GameTest
{
	void Open (int mode, params string[] saved)
	{
		Boot (saved);
		// Mode is set after Boot so that the saved list carries only the level keys. The requested
		// mode is still unlocked before SelectMode runs, and selecting a locked mode would leave
		// the scene on ModeSelection.
		PlayerPrefs.SetInt ("Mode", mode);
		Do ("MainMenu.BtnEvents Play", "ModeSelection.SelectMode " + mode);
	}

	[Fact]
	public void OpensWithLocksMedalsBestTimesPlacesAndHighlight ()
	{
		// CLevel 2 opens levels 0 to 2. CTime0 of 125 seconds should read 02:05, since 125 = 2 ×
		// 60 + 5.
		Open (0, "CLevel int 2", "CMedals0 int 1", "CMedals1 int 3", "CTime0 int 125", "CPosition0 string 1st");
		Assert.False (Active ("Lock2"));
		Assert.True (Active ("Lock3") && Active ("LevelVideo3") && Active ("LevelPlay2"));
		Assert.True (Active ("Medal0Gold") && Active ("Medal1Bronze") && Active ("Medal2None"));
		Assert.Equal ("02:05", TextOf ("Time0"));
		Assert.Equal ("", TextOf ("Time1"));
		Assert.Equal ("1st", TextOf ("Place0"));
		// The highest open level, here 2, gets the pressed sprite.
		Assert.Equal ("LevelPressed2", O ("Level2").GetComponent<Image> ().sprite.name);
		// With three levels open, the first RectTransform found keeps its x offset at 0.
		Assert.Equal (0f, Get<RectTransform> ().offsetMin.x);
	}

	[Fact]
	public void ListShiftsOnceMoreThanThreeLevelsAreOpen ()
	{
		Open (0, "CLevel int 3");
		// A fourth open level (CLevel 3) shifts the same offset to -500.
		Assert.Equal (-500f, Get<RectTransform> ().offsetMin.x);
	}

	[Theory]
	[InlineData (1, "CP")]
	[InlineData (2, "E")]
	[InlineData (3, "S")]
	public void EachModeKeepsItsOwnProgress (int mode, string key)
	{
		// Time1 of 61 seconds should read 01:01, and Medals1 of 2 maps to silver. In the mode 0
		// test, 1 maps to gold and 3 to bronze.
		Open (mode, key + "Level int 1", key + "Time1 int 61", key + "Position1 string 2nd", key + "Medals1 int 2");
		Assert.Equal ("LevelSelection" + mode, Engine.scene);
		Assert.True (Active ("LevelPlay1") && Active ("LevelVideo2"));
		Assert.Equal ("01:01", TextOf ("Time1"));
		Assert.Equal ("2nd", TextOf ("Place1"));
		Assert.True (Active ("Medal1Silver"));
	}

	[Fact]
	public void PicksOnlyUnlockedLevelsCrossAndBack ()
	{
		Open (0, "CLevel int 1");
		// With CLevel 1, level 2 is still locked, so this selection keeps the scene on
		// LevelSelection0.
		Do ("LevelSelection.makeLevelSelected 2");
		Assert.Equal ("LevelSelection0", Engine.scene);
		Do ("LevelSelection.makeLevelSelected 0");
		Assert.Equal ("VehicleSelection", Engine.scene);
		Assert.Equal (0, LevelSelection.levelSelected);
		// Returning from vehicle selection and pressing Cross closes the locked panel and
		// highlights level 1 again.
		Do ("CarSelection.Back", "LevelSelection.ChangeEvents Cross");
		Assert.Equal ("LevelSelection0", Engine.scene);
		Assert.False (Active ("LevelLockedPanel"));
		Assert.Equal ("LevelPressed1", O ("Level1").GetComponent<Image> ().sprite.name);
		Do ("LevelSelection.ChangeEvents Back");
		Assert.Equal ("ModeSelection", Engine.scene);
	}

	[Fact]
	public void RewardedVideoUnlocksTheNextLevel ()
	{
		Open (0);
		// Only the watch-video button for the given index is shown, and its neighbours stay
		// hidden.
		Do ("LevelSelection.ActivateWatchVideoBtns 1");
		Assert.True (Active ("WatchVideo1"));
		Assert.False (Active ("WatchVideo0") || Active ("WatchVideo2"));
		Do ("LevelSelection.ShowRewardedVideo");
		Assert.Equal (1, PlayerPrefs.GetInt ("CLevel"));
		Assert.True (Active ("LevelPlay1") && Active ("LevelVideo2"));
	}
}

public class VehicleSelectionTests : GameTest
{
	void Open (params string[] saved)
	{
		Boot (saved);
		Do ("MainMenu.BtnEvents Play", "ModeSelection.SelectMode 0", "LevelSelection.makeLevelSelected 0");
	}

	[Fact]
	public void OpensOnTheLastCarWithItsDetailsAndSavedVolumes ()
	{
		// LastUnlocked 2 makes Car2 the car shown on opening. Since Car2 is owned, Play shows and
		// Buy, Locked and the price box stay hidden.
		Open ("LastUnlocked int 2", "Car2 int 1", "Currency int 300", "StartMusicVolume int 1", "MusicVolume float 0.3");
		Assert.True (Active ("Car2") && Active ("Play") && Active ("WatchVideo"));
		Assert.False (Active ("Car0") || Active ("Buy") || Active ("Locked") || Active ("PriceBox"));
		Assert.Equal ("1000", TextOf ("Price"));
		Assert.Equal ("Sport", TextOf ("Model"));
		Assert.Equal ("300", TextOf ("Cash"));
		// The speed bar is compared to three decimal places, since a float fill amount may not
		// equal 0.6 exactly.
		Assert.Equal (0.6, O ("Speed").GetComponent<Image> ().fillAmount, 3);
		Assert.Equal (0.3f, Source ("Main Camera").volume);
		Assert.Equal (0.5f, Source ("CarSound").volume);
		var turntable = O ("Turntable").transform;
		Do ("wait 1");
		// After one simulated second, the turntable's z angle should be 30 degrees.
		Assert.Equal (30f, turntable.eulerAngles.z, 3);
	}

	[Fact]
	public void AdButtonIsHiddenOnceEveryCarIsOwned ()
	{
		Open ("Car1 int 1", "Car2 int 1", "Car3 int 1", "Car4 int 1");
		Assert.False (Active ("WatchVideo"));
	}

	[Fact]
	public void BrowsingWrapsAroundBothEnds ()
	{
		Open ();
		// Going left from car 0 wraps to Car4, an unowned car priced 2000. Going right from there
		// wraps back to Car0.
		Do ("CarSelection.left");
		Assert.True (Active ("Car4") && Active ("Buy") && Active ("Locked"));
		Assert.Equal ("2000", TextOf ("Price"));
		Do ("CarSelection.right");
		Assert.True (Active ("Car0"));
		Do ("CarSelection.right");
		Assert.Equal ("Street", TextOf ("Model"));
	}

	[Fact]
	public void BuysWithEnoughCashOnly ()
	{
		Open ("Currency int 600");
		// Car1 costs 500 here: 600 cash minus the price leaves 100. Buying also makes Car1 the
		// LastUnlocked car.
		Do ("CarSelection.right", "CarSelection.BuyButtonClick");
		Assert.Equal (100, PlayerPrefs.GetInt ("Currency"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Car1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("LastUnlocked"));
		Assert.True (Active ("Play"));
		Assert.Equal ("100", TextOf ("Cash"));
		// With 100 left, Car2 cannot be bought, so cash and ownership stay unchanged and
		// NotEnoughCash opens.
		Do ("CarSelection.right", "CarSelection.BuyButtonClick");
		Assert.True (Active ("NotEnoughCash"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Car2"));
		Assert.Equal (100, PlayerPrefs.GetInt ("Currency"));
		Do ("CarSelection.DeactivePanel NotEnoughCash");
		Assert.False (Active ("NotEnoughCash"));
	}

	[Fact]
	public void RewardedVideoAddsAThousand ()
	{
		Open ("Currency int 250");
		Do ("CarSelection.ShowRewardedVideo");
		// A video adds 1000, so 250 becomes 1250 in both the saved currency and the Cash text.
		Assert.Equal (1250, PlayerPrefs.GetInt ("Currency"));
		Assert.Equal ("1250", TextOf ("Cash"));
	}

	[Fact]
	public void PlayLoadsTheRaceAndBackReturnsToTheModesLevels ()
	{
		Boot ("Mode int 2");
		// Back from vehicle selection returns to the level scene of the chosen mode, here
		// LevelSelection2.
		Do ("MainMenu.BtnEvents Play", "ModeSelection.SelectMode 2", "LevelSelection.makeLevelSelected 0", "CarSelection.Back");
		Assert.Equal ("LevelSelection2", Engine.scene);
		// One step right from car 0 makes selectedCar 1. Play then goes to Loading, and "show"
		// moves on to GamePlay.
		Do ("LevelSelection.makeLevelSelected 0", "CarSelection.right", "CarSelection.Play");
		Assert.Equal ("Loading", Engine.scene);
		Assert.Equal (1, CarSelection.selectedCar);
		Do ("show");
		Assert.Equal ("GamePlay", Engine.scene);
	}
}
