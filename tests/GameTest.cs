using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does, from a fresh PlayerPrefs file and fresh static fields.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected static readonly string[] prefix = { "C", "CP", "E", "S" };
	protected readonly string prefsFile = Path.GetTempFileName ();
	readonly StringWriter output = new StringWriter ();
	readonly TextWriter console = Console.Out;

	protected GameTest ()
	{
		ModeSelection.mode = 0;
		LevelSelection.levelSelected = 0;
		CarSelection.selectedCar = 0;
		PluginsInitialization.isPluginInitialized = PluginsInitialization.isRewarded = PluginsInitialization.isRemoveAds = false;
		ConsoliAds.Instance = null;
		Time.timeScale = 1;
		AudioListener.volume = 1;
		Console.SetOut (output);
	}

	public void Dispose ()
	{
		Console.SetOut (console);
		File.Delete (prefsFile);
	}

	/// <summary>Starts at the main menu with these saved preferences, each "Key type value".</summary>
	protected void Boot (params string[] saved)
	{
		File.WriteAllLines (prefsFile, saved.Select (s => s.Replace (' ', '\t')));
		Program.Boot (prefsFile);
	}

	protected static void Do (params string[] lines)
	{
		foreach (var line in lines) Program.Do (line);
	}

	/// <summary>From a fresh start through the menus into a race; the mode, level and car are unlocked first.</summary>
	protected void Race (int mode, int level, int car = 0, params string[] saved)
	{
		Boot (new[] { "Mode int " + mode, prefix [mode] + "Level int " + level, "Car" + car + " int 1", "LastUnlocked int " + car }.Concat (saved).ToArray ());
		Do ("MainMenu.BtnEvents Play", "ModeSelection.SelectMode " + mode, "LevelSelection.makeLevelSelected " + level, "CarSelection.Play", "wait 1.5");
	}

	protected static T Get<T> ()
	{
		return Engine.objects.SelectMany (g => g.GetComponents<T> ()).First ();
	}

	protected static GameObject O (string name)
	{
		return Program.Named (name);
	}

	protected static bool Active (string name)
	{
		return O (name).activeInHierarchy;
	}

	protected static AudioSource Source (string name)
	{
		return O (name).GetComponent<AudioSource> ();
	}

	protected static string TextOf (string name)
	{
		return O (name).GetComponent<UnityEngine.UI.Text> ().text;
	}

	protected string Output ()
	{
		return output.ToString ();
	}
}
