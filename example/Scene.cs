// The scene Unity would load, built in code with blank art, and the player's actions as commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using RGSK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a reference to each script the constructor builds, so Do and the tests can reach them
/// without searching the scene.
/// </summary>
public class Scene
{
	/// <summary>
	/// Printed by Do for an unknown word, and by Program with the message of any command that fails
	/// to parse.
	/// </summary>
	public const string Commands = "commands: wait S | show | pref KEY VALUE | type RACETYPE | volume V | play | settings | video"
		+ " | levels | next-level | prev-level | close-levels | cars | next-car | prev-car | car-video | close-cars"
		+ " | drag DX | race | nitro player|opponent";

	public MenuPageHandler menu;
	public LvlSelectionHandler levels;
	public UpgradePageHandler cars;
	public CarController player;
	public Collider opponent;
	public NitroItemController nitro;
	public WayPointGenerator waypoints;
	public ArrowPanelAnimation arrowPanel;
	public DirectionArrowPanelAnimation directionPanel;
	/// <summary>
	/// Both effects start playing at time 0. Only reusedEffect has OnlyDeactivate set.
	/// </summary>
	public WFX_AutoDestructShuriken effect, reusedEffect;

	public Scene(int screenWidth = 1280, int screenHeight = 720)
	{
		// Engine keeps its objects, pending calls, prefs and time in static fields, so without
		// this reset a second Scene would run alongside the first one's objects.
		Engine.Reset();
		// Set before any script wakes, because layout code reads the screen size on its first
		// frame.
		Screen.width = screenWidth;
		Screen.height = screenHeight;

		Canvas canvas = Obj("Canvas").AddComponent<Canvas>();
		// The reference resolution matches the default screen, so at 1280 x 720 the scale works
		// out to 1.
		canvas.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1280, 720);
		// A screen-space canvas sits at the centre of the screen.
		canvas.transform.localPosition = new Vector3(screenWidth / 2f, screenHeight / 2f, 0);
		Obj("MenuManager").AddComponent<MenuManager>();
		Obj("AdManager").AddComponent<AdManager>();
		SoundManager sound = Obj("SoundManager").AddComponent<SoundManager>();
		// The names match what the scripts ask PlaySound for, for example "Button" on a click.
		sound.clips = new[] { new AudioClip { name = "Button" }, new AudioClip { name = "BoosterCollect" } };
		// Fill gives the null source field an AudioSource on a child named "source". The clips
		// array is neither a GameObject nor a Component, so Fill leaves it alone.
		Fill(sound);

		GameObject settings = Obj("SettingsPage", canvas.gameObject);
		// Its Awake hides the page on the first frame, before any command runs.
		settings.AddComponent<settingsPageHandler>();
		menu = Obj("MenuPage", canvas.gameObject).AddComponent<MenuPageHandler>();
		menu.mainCanvas = canvas;
		// Assigned before Fill, so Fill skips it, and the slider lives under SettingsPage rather
		// than under MenuPage.
		menu.masterVolume = Obj("MasterVolume", settings).AddComponent<Slider>();
		// Fill returns the menu, so its newly made TitlePatch child can get the Image whose
		// fillAmount Show prints.
		Fill(menu).TitlePatch.AddComponent<Image>();

		levels = Obj("LvlSelectionPage", canvas.gameObject).AddComponent<LvlSelectionHandler>();
		// Set before the cards are made, so each card becomes a child of Content; Fill then skips
		// the field because it is already set.
		levels.Content = Obj("Content", levels.gameObject);
		// With TotalLvls = 8 this makes Level1 to Level8. Each card is filled, so its DownObj
		// child exists for the drop animation.
		levels.AllLevels = Enumerable.Range(1, MenuManager.TotalLvls)
			.Select(i => Fill(Obj("Level" + i, levels.Content).AddComponent<LevelData>()).gameObject).ToArray();
		// Hidden before the first Engine.Run, so the first frame does not wake this page's
		// scripts.
		Fill(levels).gameObject.SetActive(false);

		cars = Obj("UpgradePage", canvas.gameObject).AddComponent<UpgradePageHandler>();
		// The three cars are roots, outside the canvas. Each carries an ObjectRotate, which is
		// what "drag" messages.
		cars.AllCars = Enumerable.Range(1, 3).Select(i => Obj("Car" + i).AddComponent<ObjectRotate>().gameObject).ToArray();
		Fill(cars).gameObject.SetActive(false);

		Obj("RaceManager").AddComponent<RaceManager>();
		GameObject playerCar = Obj("PlayerCar");
		// "nitro player" passes this BoxCollider, which sits on the tagged object itself.
		playerCar.tag = "Player";
		playerCar.AddComponent<BoxCollider>();
		player = Fill(playerCar.AddComponent<CarController>());
		Obj("VehicleCamera").AddComponent<VehicleCamera>().carScript = player;
		GameObject opponentCar = Obj("OpponentCar");
		opponentCar.tag = "Opponent";
		// This collider sits on the child "Body", so its own tag is "Untagged"; only its root
		// carries "Opponent".
		opponent = Obj("Body", opponentCar).AddComponent<BoxCollider>();
		nitro = Fill(Obj("NitroPickup").AddComponent<NitroItemController>());
		waypoints = Fill(Obj("WayPointGenerator").AddComponent<WayPointGenerator>());
		// Set after Fill. The tests show that with 1 second the first point appears at 0.5 seconds
		// and then one every second.
		waypoints.delayTime = 1;
		arrowPanel = Obj("ArrowPanel").AddComponent<ArrowPanelAnimation>();
		// A Renderer starts with one Material, which the panel scripts scroll.
		arrowPanel.gameObject.AddComponent<Renderer>();
		directionPanel = Obj("DirectionArrowPanel").AddComponent<DirectionArrowPanelAnimation>();
		directionPanel.gameObject.AddComponent<Renderer>();
		// Only the direction panel's StartAnimation is set here.
		directionPanel.StartAnimation = true;
		effect = Effect("Effect");
		reusedEffect = Effect("ReusedEffect");
		// With this set, the effect is deactivated rather than destroyed when its particles die.
		reusedEffect.OnlyDeactivate = true;
		Fill(Obj("TrackManager").AddComponent<TrackManager>());
	}

	/// <summary>
	/// Every new GameObject registers itself with Engine, so it is woken on the next run and listed
	/// by Show.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		// Uses Object's bool conversion, so a null or destroyed parent leaves the object at the
		// root.
		if (parent) go.transform.parent = parent.transform;
		return go;
	}

	// What the inspector would hold: each empty object or component field gets a child of its name.
	static T Fill<T>(T script) where T : Component
	{
		// Only fields that are still null are filled, so anything assigned before Fill
		// (masterVolume, Content) is kept.
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(script) == null))
		{
			if (f.FieldType == typeof(GameObject)) f.SetValue(script, Obj(f.Name, script.gameObject));
			else if (f.FieldType.IsSubclassOf(typeof(Component))) f.SetValue(script, Obj(f.Name, script.gameObject).AddComponent(f.FieldType));
		}
		return script;
	}

	static WFX_AutoDestructShuriken Effect(string name)
	{
		GameObject go = Obj(name);
		// Played at time 0 before the script is added, so the particles die after the
		// ParticleSystem's 1-second duration. The effect test finds the effect still alive at 0.9
		// seconds and gone by 1.6.
		go.AddComponent<ParticleSystem>().Play();
		return go.AddComponent<WFX_AutoDestructShuriken>();
	}

	/// <summary>
	/// The invariant culture makes "0.3" parse the same in every locale. Bad text throws
	/// FormatException, and a missing word throws IndexOutOfRangeException first; Program catches
	/// both.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	public void Do(string line)
	{
		// Empty entries are dropped, so "wait  2" still works; a blank line returns before
		// Engine.Run.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// The scene starts (Awake, Start) before the first action; a saved value may come first.
		if (words[0] != "pref") Engine.Run(0);
		switch (words[0])
		{
			case "wait": Engine.Run(Number(words[1])); break;
			case "show": Show(); break;
			case "pref": PlayerPrefs.SetFloat(words[1], Number(words[2])); break;
			// Case is ignored, so "lapknockout" works; an unknown name throws ArgumentException.
			case "type": MenuManager.Instance._raceType = Enum.Parse<RaceManager.RaceType>(words[1], true); break;
			case "volume": menu.masterVolume.value = Number(words[1]); break;
			case "play": menu.PlayClick(); break;
			case "settings": menu.SettingsClick(); break;
			case "video": menu.WatchVideoBtnClick(); break;
			case "levels": levels.Open(); break;
			case "next-level":
				// The index moves before the click handler runs, and only inside the array. With 8
				// cards, index 7 stays at 7 and nothing is clicked.
				if (levels.SelectedLvlIndex + 1 < levels.AllLevels.Length) { levels.SelectedLvlIndex++; levels.NextBtnClick(); }
				break;
			case "prev-level":
				if (levels.SelectedLvlIndex > 0) { levels.SelectedLvlIndex--; levels.PrevBtnClick(); }
				break;
			case "close-levels": levels.Close(); break;
			case "cars":
				// Set before Open, because drag rotates the car only in VehicleSelect.
				MenuManager.Instance.state = MenuManager.State.VehicleSelect;
				cars.Open();
				break;
			case "next-car":
				if (cars.SelectedCarIndex + 1 < cars.AllCars.Length) { cars.SelectedCarIndex++; cars.NextBtnClick(); }
				break;
			case "prev-car":
				if (cars.SelectedCarIndex > 0) { cars.SelectedCarIndex--; cars.PrevBtnClick(); }
				break;
			case "car-video": cars.WatchVideoBtnClick(); break;
			case "close-cars":
				cars.Close();
				// Going back to LevelSelect makes a later "drag" do nothing.
				MenuManager.Instance.state = MenuManager.State.LevelSelect;
				break;
			case "drag":
				// Input.GetAxis("Mouse X") reads this value during the message. It is reset
				// afterwards so later frames see no movement.
				Engine.MouseX = Number(words[1]);
				// Goes to the selected car only; its ObjectRotate handles OnMouseDrag.
				cars.AllCars[cars.SelectedCarIndex].SendMessage("OnMouseDrag");
				Engine.MouseX = 0;
				break;
			case "race": waypoints.StartGeneratePoints(); break;
			case "nitro":
				// Physics only reports a trigger whose collider is enabled.
				if (nitro.NitroCollider.enabled) nitro.gameObject.SendMessage("OnTriggerEnter", words[1] == "opponent" ? opponent : player.GetComponent<Collider>());
				else Console.WriteLine("the pickup is not there");
				break;
			default: Console.WriteLine(Commands); break;
		}
	}

	void Show()
	{
		// Engine.Objects is a copy in creation order; inactive objects and their children are
		// skipped.
		foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
			Console.WriteLine("  " + go.name + " pos " + go.transform.localPosition + " scale " + go.transform.localScale
				+ (go.transform.eulerAngles.y != 0 ? " rot " + go.transform.eulerAngles : ""));
		Console.WriteLine("  level coins text: " + levels.coinsTxt.text + ", car coins text: " + cars.coinsTxt.text);
		Console.WriteLine("  volume slider: " + menu.masterVolume.value + ", title fill: " + menu.TitlePatch.GetComponent<Image>().fillAmount);
		Console.WriteLine("  arrow panel offset: " + arrowPanel.GetComponent<Renderer>().material.mainTextureOffset
			+ ", direction panel offset: " + directionPanel.GetComponent<Renderer>().material.mainTextureOffset);
		// Coins are read from PlayerPrefs, so Show reflects "pref Coins" at once, before any page
		// refreshes its text.
		Console.WriteLine("  PowerShiftValue: " + player.PowerShiftValue + ", coins: " + StoreManager.GetCoins());
	}
}
