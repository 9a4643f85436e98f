// The host's scenes: builds "GameBus" and "MenuBus" in code, as the engine loads them, with an
// object for each field the game's scripts read, and registers them with the player loop.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VADemos.CarParking;

public static class Scenes
{
	/// <summary>
	/// Runs on the first use of Scenes, which is Start, so both builders are registered before Load
	/// looks one up by name. Registration order makes MenuBus scene index 0 and GameBus index 1,
	/// the numbers Application.loadedLevel reports and LoadLevel takes.
	/// </summary>
	static Scenes()
	{
		SceneLoop.Register("MenuBus", MenuBus);
		SceneLoop.Register("GameBus", GameBus);
	}

	// The menu's choice. The menu offers only unlocked levels, so the chosen one is unlocked.
	public static void Start(int level, int bus)
	{
		StaticVariables.my_levelSelected = level;
		StaticVariables.my_busSelected = bus;
		// Only raises the saved count. Choosing level 3 with 1 saved stores 3, while choosing 2
		// with 5 saved leaves 5.
		if (PlayerPrefs.GetInt(StaticVariables.prefs_Lvls) < level)
			PlayerPrefs.SetInt(StaticVariables.prefs_Lvls, level);
		// Builds GameBus at once and runs Awake and OnEnable on its active behaviours; Start waits
		// for the first frame.
		SceneLoop.Load("GameBus");
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject made = new GameObject(name);
		// Parenting first makes the coordinates local, since the parent setter keeps the unplaced
		// object's world pose and the next line overwrites it. A child made with z 5 sits 5 units
		// along its parent's z axis.
		if (parent != null)
			made.transform.parent = parent.transform;
		made.transform.localPosition = new Vector3(x, y, z);
		return made;
	}

	static GameObject Hidden(string name, GameObject parent)
	{
		GameObject made = Make(name, parent);
		// Made inactive while the scene is being built, so its behaviours get no Awake until
		// something activates it.
		made.SetActive(false);
		return made;
	}

	static Image Picture(string name, GameObject parent)
	{
		return Make(name, parent).AddComponent<Image>();
	}

	static GameObject Trigger(string name, GameObject parent, float z)
	{
		GameObject made = Make(name, parent, 0, 0, z);
		// The collider lets the host's enter and exit commands name this object, because SceneLoop
		// drops a contact whose trigger has no enabled collider.
		made.AddComponent<BoxCollider>();
		made.AddComponent<MeshRenderer>();
		return made;
	}

	static void GameBus()
	{
		GameManager game = Make("GameManager").AddComponent<GameManager>();
		game.BG_MP3 = Make("Music", game.gameObject).AddComponent<AudioSource>();
		game.BG_MP3.volume = 0;
		game.LF_MP3 = Make("FailSound", game.gameObject).AddComponent<AudioSource>();
		game.LC_MP3 = Make("CompleteSound", game.gameObject).AddComponent<AudioSource>();

		GameObject canvas = Make("Canvas");
		canvas.AddComponent<ButtonEventHandler>();
		game.Controls_UI = Make("Controls", canvas);
		GameObject cameraBtn = Picture("CameraBtn", game.Controls_UI).gameObject;
		// The order Left, Right, Brake, Race is the order help.controlsBtn receives.
		GameObject[] controls = new[] { "Left", "Right", "Brake", "Race" }.Select(n => Picture(n, game.Controls_UI).gameObject).ToArray();
		game.PauseBtn = Make("PauseBtn", canvas);
		game.HelpSteer = Picture("HelpSteer", canvas);
		game.HelpSteer.enabled = false;
		game.ParkingBars = Make("ParkingBars", canvas);
		GameObject bar = Picture("Bar", canvas).gameObject;
		bar.tag = "Bar";
		// The bar starts empty; an Image otherwise starts with fill 1.
		Picture("BarFill", bar).fillAmount = 0;
		game.LevelComplete_UI = Make("LevelCompletePage", canvas);
		game.SavePoint_UI = Make("SavePointPage", canvas);
		game.BlackBg = Make("BlackBg", canvas);
		game.StorePage_UI = Hidden("StorePage", canvas);
		// Eight price texts, as many as the eight product ids given to AdsManager below.
		game.Pricetexts = Enumerable.Range(0, 8).Select(i => Make("Price" + i, game.StorePage_UI).AddComponent<Text>()).ToArray();

		game.LevelFail_UI = Hidden("LevelFailPage", canvas);
		LevelFailPage fail = game.LevelFail_UI.AddComponent<LevelFailPage>();
		fail.Matter = Make("FailText", game.LevelFail_UI).AddComponent<Text>();
		fail.UnlockLevels_Btn = Make("UnlockLevelsBtn", game.LevelFail_UI);

		game.Pause_UI = Make("PausePage", canvas);
		soundslider volume = Make("Volume", game.Pause_UI).AddComponent<soundslider>();
		volume.Control = volume.gameObject.AddComponent<Slider>();
		volume.Control.value = 1;
		volume.mySound = game.BG_MP3;

		LevelOneHelpManager help = Make("Help", canvas).AddComponent<LevelOneHelpManager>();
		help.cameraBtn = cameraBtn;
		help.controlsBtn = controls;
		help.HelpSteer = game.HelpSteer;
		help.HandImage = Hidden("HandImage", help.gameObject);
		help.Matter = Make("HelpText", help.gameObject).AddComponent<Text>();

		GameObject loading = Make("LoadingPage", canvas);
		game.LoadingBG = Picture("LoadingBG", loading);
		Picture("LoadingBar", loading).gameObject.AddComponent<ProgressBar>();
		// LoadingLeft starts at x -900 and LoadingRight at 900. Each piece's place is a third of
		// that, -300 and 300, and MoveUIBase.CallStart slides it there.
		game.LoadingPageStuff = new[] { -1, 1 }.Select(side => Make(side < 0 ? "LoadingLeft" : "LoadingRight", canvas, side * 900)).ToArray();
		foreach (GameObject piece in game.LoadingPageStuff)
			piece.AddComponent<MoveUIBase>().place = new Vector3(piece.transform.localPosition.x / 3, 0, 0);

		// Level(1) to Level(10) and, below, Bus(1) to Bus(5), so index i holds number i + 1.
		game.Levels = Enumerable.Range(1, 10).Select(Level).ToArray();
		game.Bus = Enumerable.Range(1, 5).Select(Bus).ToArray();
		Make("CAMPOS", null, 0, 6, -16);
		Make("GATE", null, 0, 0, 60).tag = "GATE";
		GameObject cam = Make("MainCamera", null, 0, 5, -20);
		cam.tag = "MainCamera";
		CameViewManager views = Make("CameViewManager").AddComponent<CameViewManager>();
		views.view_Cam = cam.AddComponent<CameraFollow>();
		views.Swipe_Cam = cam.AddComponent<CraneCameraControl>();
		// Although disabled, it still gets Awake when the scene is activated, so
		// CraneCameraControl.obj is set for BusResponse's collision handler.
		views.Swipe_Cam.enabled = false;

		GameObject services = Make("Services");
		services.AddComponent<AdsManager>().productIds = Enumerable.Range(0, 8).Select(i => new AdsManager.Product { id = "bus.product" + i }).ToArray();
		services.AddComponent<PlayGameServicesHandler>();
		services.AddComponent<GPlusButtonHandler>().button = Make("SignInBtn", canvas);
		services.AddComponent<FacebookHandler>();
		services.AddComponent<Purchaser>();
	}

	static GameObject Level(int number)
	{
		GameObject level = Make("Level" + number);
		// Each level lays its points along z: pickup at 20 with its barrier at 30, save point at
		// 100, obstacle at 150 and 5 to the side, drop-off at 200.
		Trigger("PickUp", level, 20).AddComponent<ParkAtPickUp>().Barrigate = Make("Barrier", level, 0, 0, 30);
		Trigger("SavePoint", level, 100).AddComponent<Savepoints>();
		Make("Obstacle", level, 5, 0, 150).tag = "Obstacle";
		Trigger("DropOff", level, 200).AddComponent<ParkAtDrop>();
		return level;
	}

	static GameObject Bus(int number)
	{
		GameObject bus = Make("Bus" + number);
		// Every bus carries this tag, and FindWithTag returns the first active one in creation
		// order. While all five are active, the scripts that look up Vehicle get Bus1.
		bus.tag = "Vehicle";
		bus.AddComponent<Rigidbody>();
		// Savepoints matches this name to react only to the bus's front.
		Make("BusFront(Clone)", bus, 0, 0, 5).AddComponent<BoxCollider>();
		Make("BusBack(Clone)", bus, 0, 0, -5).AddComponent<BoxCollider>();
		Make("BACKCAM", bus, 0, 4, -14);
		Make("CUBECAM", bus, 0, 6, -16);
		Make("FRONTCAM", bus, 0, 2, 6);
		Make("PLAYERCAM", bus, 0, 2, 0);
		Make("DOORCAM", bus, 4, 2, 4);
		// Passengers stay hidden until BusResponse.Call_PassengersToClimb activates them, which is
		// when their behaviours first awake.
		GameObject passengers = Hidden("Passengers", bus);
		for (int i = 1; i <= 2; i++)
		{
			GameObject passenger = Make("Passenger" + i, passengers);
			passenger.AddComponent<Animator>();
			passenger.AddComponent<CharsSittingAnim>();
		}
		bus.AddComponent<BusResponse>().Passengers = passengers;
		return bus;
	}

	static void MenuBus()
	{
		Make("MenuManager").AddComponent<MenuManager>();
		GameObject cam = Make("MainCamera", null, 0.5f, 3, -10);
		cam.tag = "MainCamera";
		// Three camera places at x 0, 20 and 40.
		cam.AddComponent<CamForTS>().Truck_CamPos = Enumerable.Range(0, 3).Select(i => Make("CamPlace" + (i + 1), null, i * 20, 3, -10)).ToArray();
	}
}
