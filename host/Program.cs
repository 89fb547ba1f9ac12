// The start: plays Unity's part for the game's scripts and no more. It builds each scene's objects
// as its scene file would hold them (blank art, sprites and clips by name), starts at MainMenu and
// runs one frame after each command read from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using RGSK;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// The first argument names the prefs file, otherwise PlayerPrefs.txt in the working directory.
	/// Commands are then read from standard input.
	/// </summary>
	public static void Main (string[] args)
	{
		Boot (args.Length > 0 ? args [0] : "PlayerPrefs.txt");
		Run (Console.In);
	}

	/// <summary>
	/// Registration order sets the build indices that Application.LoadLevel(int) and loadedLevel
	/// use: MainMenu 0, ModeSelection 1, LevelSelection0 to LevelSelection3 are 2 to 5,
	/// VehicleSelection 6, Loading 7 and GamePlay 8. Reset comes first, so a second Boot starts
	/// with no scenes, objects or pending load. Prefs are opened before MainMenu is built, so the
	/// Start calls made in LoadNow already see the stored values.
	/// </summary>
	public static void Boot (string prefsPath)
	{
		Engine.Reset ();
		PlayerPrefs.Open (prefsPath);
		Engine.Register ("MainMenu", MainMenuScene);
		Engine.Register ("ModeSelection", ModeScene);
		// One builder serves all four level-selection scenes, which differ only in name and build
		// index.
		for (int m = 0; m < 4; m++) Engine.Register ("LevelSelection" + m, LevelScene);
		Engine.Register ("VehicleSelection", VehicleScene);
		Engine.Register ("Loading", () => {
			MainCamera ();
			Obj ("Loading").AddComponent<Loading> ().LoadingImage = Obj ("LoadingImage");
		});
		Engine.Register ("GamePlay", GamePlayScene);
		Engine.LoadNow ("MainMenu");
	}

	/// <summary>Runs typed commands until the input ends or the game quits; prefs are saved then.</summary>
	public static void Run (TextReader input)
	{
		string line;
		// quit is checked before each read, so a command that calls Application.Quit ends the loop
		// without reading another line.
		while (!Engine.quit && (line = input.ReadLine ()) != null) {
			try {
				Do (line);
			} catch (Exception e) {
				// Reflection wraps a script's exception in TargetInvocationException, so the inner
				// message is printed. A failing command skips the Engine.Frame at the end of Do,
				// and the loop goes on with the next line.
				Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
			}
		}
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Each command is followed by exactly one frame. In that frame, objects the command activated
	/// get Start and a scene load it requested is carried out, all before the next line is read.
	/// </summary>
	public static void Do (string line)
	{
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// A blank or all-space line has no words, but it still runs the frame below.
		if (w.Length == 0) {
		} else if (w [0] == "show") {
			Show ();
		} else if (w [0] == "wait") {
			// The loop runs n - 1 frames and Do adds one more, so the total is n frames of 1/32
			// second. For example, "wait 1" gives n = 32: 31 frames here plus the final one.
			for (int n = (int)(Number (w [1]) / Engine.frameTime); n > 1; n--) Engine.Frame ();
		} else if (w [0] == "set") {
			// The Slider setter calls its listeners only when the value actually changes, so
			// setting the current value does nothing.
			Named (w [1]).GetComponent<Slider> ().value = Number (w [2]);
		} else if (w [0] == "collide") {
			// Every MonoBehaviour on the first object gets OnCollisionEnter with a Collision
			// naming the second object.
			Named (w [1]).SendMessage ("OnCollisionEnter", new Collision { gameObject = Named (w [2]) });
		} else if (w [0] == "trigger") {
			var other = Named (w [2]);
			// The second object's Collider is passed, and one is added if it has none, so the
			// receiver can read gameObject from it.
			Named (w [1]).SendMessage ("OnTriggerEnter", other.GetComponent<Collider> () ?? other.AddComponent<Collider> ());
		} else {
			// Type.Method args: a button's or the racing kit's call on the scene's object of that type.
			var tm = w [0].Split ('.');
			// Objects are searched in creation order, inactive ones included, and the first
			// behaviour whose class name matches is used. If none matches, First throws
			// InvalidOperationException, which Run prints.
			var target = Engine.objects.SelectMany (g => g.GetComponents<MonoBehaviour> ()).First (b => b.GetType ().Name == tm [0]);
			// Overloads are told apart only by argument count: the first public method with that
			// name and that many parameters is called.
			var method = target.GetType ().GetMethods ().First (m => m.Name == tm [1] && m.GetParameters ().Length == w.Length - 1);
			var types = method.GetParameters ().Select (p => p.ParameterType).ToArray ();
			// A GameObject parameter is looked up by name through Named. Every other word goes
			// through Convert.ChangeType in invariant culture, so "0.4" becomes a float and a
			// string parameter keeps the word as it is.
			method.Invoke (target, w.Skip (1).Select ((a, i) => types [i] == typeof (GameObject) ? Named (a)
				: Convert.ChangeType (a, types [i], CultureInfo.InvariantCulture)).ToArray ());
		}
		Engine.Frame ();
	}

	/// <summary>
	/// The first object with that name in creation order, inactive ones included; no match throws
	/// InvalidOperationException.
	/// </summary>
	public static GameObject Named (string name)
	{
		return Engine.objects.First (g => g.name == name);
	}

	static float Number (string text)
	{
		// Invariant culture makes '.' the decimal point whatever the machine's locale.
		return float.Parse (text, CultureInfo.InvariantCulture);
	}

	static void Show ()
	{
		Console.WriteLine ("scene " + Engine.scene);
		// Only objects active in the hierarchy are listed. Text, Image, Slider and AudioSource add
		// their state to the line; other components add nothing.
		foreach (var g in Engine.objects.Where (g => g.activeInHierarchy)) {
			string line = "  " + g.name;
			foreach (var c in g.GetComponents<Component> ())
				line += c switch {
					Text t => " text \"" + t.text + "\"",
					Image i => (i.sprite == null ? "" : " sprite " + i.sprite.name) + (i.fillAmount < 1 ? " fill " + i.fillAmount : ""),
					Slider s => " value " + s.value,
					AudioSource a => " volume " + a.volume + (a.mute ? " muted" : "") + (a.isPlaying ? " playing" : ""),
					_ => ""
				};
			Console.WriteLine (line);
		}
	}

	// Scene building: what each scene file holds.

	static GameObject Obj (string name, GameObject parent = null, bool active = true)
	{
		var g = new GameObject (name);
		// While Engine.building is set, Activation returns at once, so SetActive(false) here only
		// records the flag. LoadNow activates the whole scene after the builder returns.
		g.transform.parent = parent?.transform;
		g.SetActive (active);
		return g;
	}

	static GameObject[] Objs (string name, int count, GameObject parent = null, bool active = true)
	{
		// Names are numbered from 0: Objs("Level", 5) gives Level0 to Level4.
		return Enumerable.Range (0, count).Select (i => Obj (name + i, parent, active)).ToArray ();
	}

	// One child a parent, numbered as its parent is.
	static GameObject[] Each (GameObject[] parents, string name, bool active = true)
	{
		// For example, Each(modes, "ModePlay") puts ModePlay0 under Mode0, ModePlay1 under Mode1,
		// and so on.
		return parents.Select ((p, i) => Obj (name + i, p, active)).ToArray ();
	}

	static T[] With<T> (GameObject[] objects) where T : Component, new()
	{
		// Adds one T to each object and returns the components in the same order as the objects.
		return objects.Select (g => g.AddComponent<T> ()).ToArray ();
	}

	static T Add<T> (string name, GameObject parent = null) where T : Component, new()
	{
		return Obj (name, parent).AddComponent<T> ();
	}

	static Sprite[] Art (params string[] names)
	{
		// A sprite here is only a name.
		return names.Select (n => new Sprite { name = n }).ToArray ();
	}

	static Sprite[] Art (string name, int count)
	{
		// Art("GameIcon", 6) gives GameIcon0 to GameIcon5.
		return Art (Enumerable.Range (0, count).Select (i => name + i).ToArray ());
	}

	static AudioClip Clip (string name)
	{
		return new AudioClip { name = name };
	}

	static void MainCamera ()
	{
		var camera = Obj ("Main Camera");
		// The tag lets Camera.main find this object while it is active. The AudioSource started
		// below is the music that Sounds sets, stops and plays.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		camera.AddComponent<AudioSource> ().Play ();
	}

	// Buttons whose Image shows a pressed sprite when chosen, else the button's disabled sprite.
	static GameObject[] Toggles (GameObject parent, params string[] names)
	{
		return names.Select (n => {
			var g = Obj (n, parent);
			// The chained assignment puts the same Normal sprite in the Image and in the Button's
			// disabledSprite. For example, PauseTilt starts showing PauseTiltNormal.
			g.AddComponent<Image> ().sprite = g.AddComponent<Button> ().spriteState.disabledSprite = Art (n + "Normal") [0];
			return g;
		}).ToArray ();
	}

	static void Icons (GameObject panel)
	{
		// Six icons back three images, and each image starts on one of the first three. The
		// images' sprites are taken from Icons so that Array.IndexOf in ChangeIcons finds them.
		var icons = Obj ("AllGameIcons").AddComponent<AllGameIcons> ();
		icons.Icons = Art ("GameIcon", 6);
		icons.GameIcons = With<Image> (Objs ("PromotedGame", 3, panel));
		for (int i = 0; i < 3; i++) icons.GameIcons [i].sprite = icons.Icons [i];
	}

	static void MainMenuScene ()
	{
		MainCamera ();
		// ConsoliAds marks itself DontDestroyOnLoad in Awake, so the first one made survives every
		// later scene load.
		Obj ("ConsoliAds").AddComponent<ConsoliAds> ();
		Obj ("PluginsInitialization").AddComponent<PluginsInitialization> ();
		var menu = Obj ("MainMenu").AddComponent<MainMenu> ();
		menu.panels = new[] { Obj ("HomePanel"), Obj ("SettingsPanel"), Obj ("ExitPanel") };
		menu.btn = Obj ("RemoveAds", menu.panels [0]);
		menu.steeringControls = Toggles (menu.panels [1], "Tilt", "Buttons");
		menu.pressedSprites = Art ("TiltPressed", "ButtonsPressed");
		menu.ad = Add<AudioSource> ("MenuSound");
		menu.ac = Clip ("Click");
		menu.musics = Add<Slider> ("MusicSlider", menu.panels [1]);
		menu.sounds = Add<Slider> ("SoundSlider", menu.panels [1]);
		// Both values are set before the listeners below are attached, so building the scene fires
		// no volume callbacks.
		menu.musics.value = menu.sounds.value = 1;
		menu.musics.onValueChanged += v => menu.onMusicVolumeChange ();
		menu.sounds.onValueChanged += v => menu.onSoundVolumeChange ();
		menu.MusicSliderImage = Add<Image> ("MusicFill", menu.panels [1]);
		menu.SoundSliderImage = Add<Image> ("SoundFill", menu.panels [1]);
		Icons (menu.panels [2]);
	}

	static void ModeScene ()
	{
		MainCamera ();
		var s = Obj ("ModeSelection").AddComponent<ModeSelection> ();
		// Four modes, each with play, video, locked and lock children numbered like their mode;
		// noOfVideos is indexed by mode.
		var modes = Objs ("Mode", 4);
		s.PlayButton = Each (modes, "ModePlay");
		s.RewardVideoButton = Each (modes, "ModeVideo");
		s.RewardVideoText = With<Text> (Each (s.RewardVideoButton, "VideosLeft"));
		s.LockedImage = Each (modes, "ModeLocked");
		s.ImageLocked = Each (modes, "ModeLock");
		s.noOfVideos = new[] { 2, 2, 3, 3 };
		s.ad = Add<AudioSource> ("ModeSound");
		s.ac = Clip ("Click");
	}

	static void LevelScene ()
	{
		MainCamera ();
		var s = Obj ("LevelSelection").AddComponent<LevelSelection> ();
		s.AllLevels = Obj ("AllLevels");
		// Five levels under AllLevels, each with an Image and the children made below, named by
		// level number (Lock0, Medal0, Time0 and so on).
		var levels = Objs ("Level", 5, s.AllLevels);
		With<Image> (levels);
		Each (levels, "Lock");
		s.Medals = Each (levels, "Medal");
		// Child 0 stands for no medal; the stored 1 (best) shows child 3.
		foreach (var m in s.Medals)
			foreach (var kind in new[] { "None", "Bronze", "Silver", "Gold" }) Obj (m.name + kind, m, false);
		s.timmer = With<Text> (Each (levels, "Time"));
		s.Position = With<Text> (Each (levels, "Place"));
		s.PlayButton = Each (levels, "LevelPlay");
		s.RewardVideoButton = Each (levels, "LevelVideo");
		s.LockedImage = Each (levels, "LevelLocked");
		s.WatchVideoBtns = Each (levels, "WatchVideo");
		s.LevelsimpleSprites = Art ("Level", 5);
		s.pressedLevels = Art ("LevelPressed", 5);
		// The level-locked panel starts hidden.
		s.LevelLocked = Obj ("LevelLockedPanel", null, false);
		s.Content = Obj ("Content").AddComponent<RectTransform> ();
		s.ad = Add<AudioSource> ("LevelSound");
		s.btnclick = Clip ("Click");
	}

	static void VehicleScene ()
	{
		MainCamera ();
		var s = Obj ("CarSelection").AddComponent<CarSelection> ();
		s.carRotation = Obj ("Turntable").transform;
		s.RotationSpeed = 30;
		// The five cars are children of the turntable. carPrice and carModels are indexed like
		// Car0 to Car4: Car1 is "Street" at 500.
		s.Cars = Objs ("Car", 5, s.carRotation.gameObject);
		s.carPrice = new[] { 0, 500, 1000, 1500, 2000 };
		s.carModels = new[] { "Rookie", "Street", "Sport", "Turbo", "Super" };
		s.CarPriceBox = Obj ("PriceBox");
		s.PriceText = Add<Text> ("Price", s.CarPriceBox);
		s.ModelText = Add<Text> ("Model");
		s.CashText = Add<Text> ("Cash");
		s.BuyButton = Obj ("Buy");
		s.PlayButton = Obj ("Play");
		s.LockedImage = Obj ("Locked");
		s.NotEnoughCash = Obj ("NotEnoughCash", null, false);
		s.Acceleration = Add<Image> ("Acceleration");
		s.Speed = Add<Image> ("Speed");
		s.Braking = Add<Image> ("Braking");
		s.Suspension = Add<Image> ("Suspension");
		s.btn = Obj ("WatchVideo");
		s.ac = Add<AudioSource> ("CarSound");
		s.ad = Clip ("Click");
	}

	static void GamePlayScene ()
	{
		MainCamera ();
		var p = Obj ("LevelProgression").AddComponent<LevelProgression> ();
		p.totalModes = 3;
		// The five player cars start inactive. Each has a PlayerControl and a playing AudioSource,
		// which Sounds mutes and unmutes through the Player tag.
		p.PlayerCarsPrefab = Objs ("PlayerCar", 5, null, false);
		foreach (var car in p.PlayerCarsPrefab) {
			car.AddComponent<PlayerControl> ();
			car.AddComponent<AudioSource> ().Play ();
		}
		// Panel indices: 0 race, 1 pause, 2 complete, 3 fail, 4 all modes done. Only the race
		// panel starts active.
		p.Panels = new[] { Obj ("RacePanel"), Obj ("PausePanel", null, false), Obj ("CompletePanel", null, false),
			Obj ("FailPanel", null, false), Obj ("AllModesDonePanel", null, false) };
		p.PauseControls = Toggles (p.Panels [1], "PauseTilt", "PauseButtons");
		p.pressedSprites = Art ("TiltPressed", "ButtonsPressed");
		// Medals are ordered Gold, Silver, Bronze; the tests expect a medal of 2 to show Silver.
		p.medals = new[] { Obj ("Gold", p.Panels [2], false), Obj ("Silver", p.Panels [2], false), Obj ("Bronze", p.Panels [2], false) };
		p.LevelCompPos = Add<Text> ("CompletePlace", p.Panels [2]);
		p.LevelCompTime = Add<Text> ("CompleteTime", p.Panels [2]);
		p.LevelCompCash = Add<Text> ("CompleteCash", p.Panels [2]);
		p.FailPos = Add<Text> ("FailPlace", p.Panels [3]);
		p.FailTimer = Add<Text> ("FailTime", p.Panels [3]);
		p.RateUsDialogueBox = Obj ("RateUsDialogue", null, false);
		p.mcm = Add<MobileControlManager> ("MobileControls", p.Panels [0]);
		p.mcm.tiltControls = Obj ("TiltControls", p.mcm.gameObject, false);
		p.mcm.touchControls = Obj ("TouchControls", p.mcm.gameObject, false);
		var root = Obj ("Levels");
		// Four modes of five levels, all inactive under Levels and named Mode{m}Level{l}, for
		// example Mode1Level3. Each level gets a RaceManager.
		p.mode = Enumerable.Range (0, 4).Select (m => new AllLevels {
			Levels = Objs ("Mode" + m + "Level", 5, root, false)
		}).ToArray ();
		foreach (var level in p.mode.SelectMany (m => m.Levels)) level.AddComponent<RaceManager> ();
		// These single objects are the receivers that the collide and trigger commands address by
		// name.
		Obj ("Opponent").AddComponent<OpponentControl> ();
		Obj ("Wall").AddComponent<AutoRespawn> ();
		Obj ("MapPathStart").AddComponent<ActivateMapPath> ().Mappath = Obj ("MapPath", null, false);
		Obj ("Checkpoint").AddComponent<OnTriggerCheck> ();
		var sounds = Obj ("Sounds").AddComponent<Sounds> ();
		sounds.PauseSound = Add<AudioSource> ("PauseSound", sounds.gameObject);
		sounds.LevelComSound = Add<AudioSource> ("LevelCompleteSound", sounds.gameObject);
		sounds.LevelFailedSound = Add<AudioSource> ("LevelFailedSound", sounds.gameObject);
		sounds.BtnClick = Add<AudioSource> ("ClickSound", sounds.gameObject);
		Icons (p.Panels [4]);
	}
}
