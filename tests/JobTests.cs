using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job through the example's scenes, driven by the player's input, then the rules under them.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Names of the bus's two end colliders as they spawn. Pick-up and drop-off only count once
	/// both ends are inside.
	/// </summary>
	const string Front = "BusFront(Clone)", Back = "BusBack(Clone)";
	readonly StringWriter log = new StringWriter();

	/// <summary>
	/// Read fresh on every use, because Retry reloads the scene and creates a new GameManager
	/// (asserted with NotSame).
	/// </summary>
	static GameManager Game { get { return GameManager.Instance; } }

	// A first run, the menu's choice, and the first frames.
	void Play(int level, int bus = 1)
	{
		Console.SetOut(log);
		PlayerPrefs.DeleteAll();
		// Resets the bus unlock string, which the buy test later checks is left unchanged.
		PlayerPrefs.SetString(StaticVariables.TotalUnlocked_Bus, "10000");
		// Cleared so that a crash goes to the fail page and not to the save-point offer, unless a
		// test touches a save point first.
		Savepoints.savepoint1 = false;
		GameManager.TOTALSCORE = 0;
		Scenes.Start(level, bus);
		// A tenth of a second of frames lets the scene's start logic run before any assertion.
		Wait(0.1f);
	}

	static void Wait(float seconds) { SceneLoop.Run(seconds); }
	static GameObject Find(string name) { return GameObject.Find(name); }
	/// <summary>
	/// GameObject.Find only returns active objects, so Shown means the object is present and
	/// active.
	/// </summary>
	static bool Shown(string name) { return Find(name) != null; }
	static void Tap(string target, string method, object value = null) { Find(target).SendMessage(method, value); }
	/// <summary>
	/// Fakes a crash by handing the tagged vehicle a collision with the Obstacle object.
	/// </summary>
	static void Hit() { GameObject.FindWithTag("Vehicle").SendMessage("OnCollisionEnter", new Collision { gameObject = Find("Obstacle") }); }

	/// <summary>
	/// Each end is touched in turn, so passing one end leaves the bus half inside.
	/// </summary>
	static void Enter(string place, params string[] ends)
	{
		foreach (string end in ends)
			SceneLoop.Touch(Find(place), Find(end).GetComponent<Collider>());
	}

	static void Exit(string place, string end) { SceneLoop.Leave(Find(place), Find(end).GetComponent<Collider>()); }

	// On a level that parks at once.
	static void PickUp()
	{
		Enter("PickUp", Front, Back);
		// The short wait lets boarding finish, which on these levels happens with no timer.
		Wait(0.1f);
	}

	static void Win()
	{
		PickUp();
		Enter("DropOff", Front, Back);
		// Drop-off must hold for a full second. 1.1 s clears it, while 0.5 s does not (see the
		// drop-off tests).
		Wait(1.1f);
	}

	[Fact]
	public void APlayersFirstRunOfTheExampleWinsLevelTwo()
	{
		// Arguments "2 1" pick level 2 and bus 1. Level 2's pick-up is timed at 10 seconds, so the
		// script waits 10.2 before driving to drop-off, then 1.2 to finish it.
		string example = Path.Combine(AppContext.BaseDirectory, "Example.dll");
		using Process run = Process.Start(new ProcessStartInfo("dotnet", "\"" + example + "\" 2 1") { RedirectStandardInput = true, RedirectStandardOutput = true });
		run.StandardInput.Write("enter PickUp BusFront(Clone)\nenter PickUp BusBack(Clone)\nwait 10.2\nenter DropOff BusFront(Clone)\n"
			+ "enter DropOff BusBack(Clone)\nwait 1.2\nscreen\nhit Nothing\n");
		run.StandardInput.Close();
		string said = run.StandardOutput.ReadToEnd();
		Assert.Contains("LevelCompletePage", said);
		// A fresh run starts at score 0, so one win gives 1000, and winning level 2 unlocks up to
		// level 3.
		Assert.Contains("saved: score 1000, levels unlocked 3", said);
		Assert.Contains("Play Games: achievement 0 unlocked", said);
		Assert.Equal("bad line \"hit Nothing\": no active object Nothing", Assert.Single(said.Split('\n'), line => line.StartsWith("bad line")));
	}

	[Fact]
	public void LevelStartShowsTheChoiceResetsFlagsAndFadesTheMusicIn()
	{
		// Set beforehand so the assertion below proves level start clears them.
		StaticVariables.Is_LevelComplete = StaticVariables.Is_LevelFailed = true;
		Play(3, 2);
		// Indices are zero-based: level 3 is Levels[2], and bus 2 is Bus[1].
		Assert.Equal(new[] { 2 }, Enumerable.Range(0, 10).Where(i => Game.Levels[i].activeSelf));
		Assert.Equal(new[] { 1 }, Enumerable.Range(0, 5).Where(i => Game.Bus[i].activeSelf));
		Assert.True(StaticVariables.Is_GameStart && !StaticVariables.Is_LevelComplete && !StaticVariables.Is_LevelFailed);
		Assert.True(Shown("Controls") && Shown("PauseBtn") && Shown("ParkingBars") && !Game.HelpSteer.enabled);
		Assert.All(Game.Pricetexts, price => Assert.Equal("BUY", price.text));
		// After two seconds the background music has faded in to full volume.
		Wait(2);
		Assert.True(Game.BG_MP3.isPlaying);
		Assert.Equal(1, Game.BG_MP3.volume, 3);

		// Level 1 has no parking bars and shows the steering help for about five seconds.
		Play(1);
		Assert.False(Shown("ParkingBars"));
		Assert.True(Game.HelpSteer.enabled);
		Wait(5);
		Assert.False(Game.HelpSteer.enabled);
	}

	[Fact]
	public void PickUpOnATimedLevelFillsTheBarThenBoards()
	{
		Play(2);
		Enter("PickUp", Front, Back);
		Wait(5);
		// The bar fills over ten seconds: 5 s in gives 0.5. By 10.1 s the barrier and bar are gone
		// and the passengers appear.
		Assert.Equal(0.5f, Find("BarFill").GetComponent<Image>().fillAmount, 2);
		Assert.True(Shown("Barrier") && !Shown("Passengers"));
		Wait(5.1f);
		Assert.False(Shown("Barrier") || Shown("Bar"));
		Assert.False(Find("PickUp").GetComponent<MeshRenderer>().enabled);
		Assert.True(Shown("Passengers"));
	}

	[Fact]
	public void PickUpIsTimedOnLevelsTwoFourSixAndAtOnceElsewhere()
	{
		for (int level = 1; level <= 7; level++)
		{
			Play(level);
			PickUp();
			// Only the timed levels leave the barrier up after the instant PickUp step.
			Assert.Equal(level == 2 || level == 4 || level == 6, Shown("Barrier"));
		}
	}

	[Fact]
	public void PickUpNeedsBothEndsAndKeepsTheTimeWhenTheBusLeaves()
	{
		Play(3);
		// With one end only, nothing boards, so the barrier stays up.
		Enter("PickUp", Front);
		Wait(0.5f);
		Assert.True(Shown("Barrier"));

		Play(4);
		Enter("PickUp", Front, Back);
		// Time inside adds up across the gap: 6 s, then 3 s with only one end, then 3.5 s more
		// makes 9.5 s, so the barrier is still up. The next 0.7 s passes 10 s and removes it.
		Wait(6);
		Exit("PickUp", Back);
		Wait(3);
		Enter("PickUp", Back);
		Wait(3.5f);
		Assert.True(Shown("Barrier"));
		Wait(0.7f);
		Assert.False(Shown("Barrier"));
	}

	[Fact]
	public void DropOffHeldForASecondFreezesTheBusAndWins()
	{
		Play(3);
		PickUp();
		// Made non-kinematic first so the later assertion shows that drop-off froze the bus.
		Find("Bus1").GetComponent<Rigidbody>().isKinematic = false;
		Enter("DropOff", Front, Back);
		Wait(0.5f);
		Assert.False(StaticVariables.Is_LevelComplete);
		Wait(0.6f);
		Assert.True(Find("Bus1").GetComponent<Rigidbody>().isKinematic);
		Assert.False(Shown("DropOff") || Shown("Passengers"));
		Assert.True(StaticVariables.Is_LevelComplete && Shown("LevelCompletePage"));
	}

	[Fact]
	public void DropOffNeedsBothEndsForTheWholeSecond()
	{
		Play(3);
		PickUp();
		// The front waits 1.5 s alone, and the back is in only 0.5 s before leaving. The two ends
		// never share a full second, so the level is not won.
		Enter("DropOff", Front);
		Wait(1.5f);
		Enter("DropOff", Back);
		Wait(0.5f);
		Exit("DropOff", Back);
		Wait(1);
		Assert.True(Shown("DropOff"));
		Assert.False(StaticVariables.Is_LevelComplete);
	}

	[Fact]
	public void WinningSavesTheScoreUnlocksTheNextLevelAndReports()
	{
		Play(3);
		// A saved total of 3000 plus this win's 1000 gives 4000. The unlocked level count moves
		// from 3 to 4.
		PlayerPrefs.SetInt("BUSSIMULATOR", 3000);
		Win();
		Assert.Equal(4000, PlayerPrefs.GetInt("BUSSIMULATOR"));
		Assert.Equal(4, PlayerPrefs.GetInt(StaticVariables.prefs_Lvls));
		Assert.True(Shown("LevelCompletePage") && Shown("BlackBg") && !Shown("Controls"));
		Assert.True(Game.LC_MP3.isPlaying && !Game.BG_MP3.isPlaying);
		Assert.Contains("Ads: status LevelComplete", log.ToString());
		Assert.Equal(4000, PlayGameServicesHandler.Instance.score);
		Assert.Equal(new[] { 0 }, PlayGameServicesHandler.Instance.achievements);
	}

	[Fact]
	public void ReplayingALowerLevelOrWinningTwiceAddsNothing()
	{
		Play(3);
		PlayerPrefs.SetInt(StaticVariables.prefs_Lvls, 5);
		Win();
		// Calling the win a second time must change neither the score nor the unlocked count. A
		// saved count of 5 is not lowered by winning level 3.
		Game.LevelWin_M();
		Assert.Equal(5, PlayerPrefs.GetInt(StaticVariables.prefs_Lvls));
		Assert.Equal(1000, PlayerPrefs.GetInt("BUSSIMULATOR"));
	}

	[Theory]
	[InlineData(1, "10000", "")]
	[InlineData(2, "11000", "0 1")]
	[InlineData(4, "10100", "0 6")]
	[InlineData(5, "10010", "0 3 8")]
	[InlineData(6, "10001", "0 3 9")]
	[InlineData(7, "10000", "0 2 3")]
	[InlineData(8, "10000", "0 2 3 7")]
	[InlineData(9, "10000", "0 2 3 4 7")]
	[InlineData(10, "11111", "0 1 2 3 4 5 6 7 8 9")]
	public void AchievementsFollowTheSavedLevelsAndBuses(int levels, string buses, string unlocked)
	{
		Play(1);
		PlayerPrefs.SetInt(StaticVariables.prefs_Lvls, levels);
		PlayerPrefs.SetString(StaticVariables.TotalUnlocked_Bus, buses);
		Game.CheckAch_Unlock();
		// Expected ids are sorted and joined with spaces; an empty string means none unlocked.
		Assert.Equal(unlocked, string.Join(" ", PlayGameServicesHandler.Instance.achievements.OrderBy(a => a)));
	}

	[Fact]
	public void CrashShowsTheFailPageAndFreezesTheCamera()
	{
		Play(3);
		Hit();
		Transform camera = Find("MainCamera").transform;
		Vector3 frozen = camera.position;
		Assert.True(StaticVariables.Is_LevelFailed && Shown("LevelFailPage") && !Shown("SavePointPage") && !Shown("Controls"));
		Assert.Contains(Find("FailText").GetComponent<Text>().text, new[] { "Try again now!", "You Failed!", "Bus Crashed!" });
		// After 2.25 s the unlock button has begun its punch scale. Four seconds later the camera
		// should still sit where the crash left it, in view 1.
		Wait(2.25f);
		Assert.True(Find("UnlockLevelsBtn").transform.localScale.x > 1.05f);
		Wait(4);
		Assert.Equal(1, CameraFollow.camviewvalue);
		// Vectors are compared through ToString, which rounds, so tiny float drift does not fail
		// the check.
		Assert.Equal(frozen.ToString(), camera.position.ToString());
	}

	[Fact]
	public void SavePointOfferClosesToTheFailPageOrContinuesThere()
	{
		Play(3);
		// Touching the save point with the front end records it, so the next crash offers to
		// continue there.
		Enter("SavePoint", Front);
		Wait(0.1f);
		Vector3 savePoint = Find("SavePoint").transform.position;
		Hit();
		Assert.True(Shown("SavePointPage") && !Shown("LevelFailPage"));
		Tap("Canvas", "CloseResumeSP_Pressed");
		Assert.True(Shown("LevelFailPage") && !Shown("SavePointPage"));
		Tap("Canvas", "ResumeSP_Pressed");
		Wait(0.1f);
		Assert.True(Shown("Controls") && !StaticVariables.Is_LevelFailed);
		Assert.Equal(savePoint.ToString(), GameObject.FindWithTag("Vehicle").transform.position.ToString());
	}

	[Fact]
	public void PauseStopsTimeUntilResumedAndTheStoreOpensAndCloses()
	{
		Play(1);
		Tap("GameManager", "PauseCome");
		Assert.True(Shown("PausePage") && !Shown("Controls"));
		// Pause stops time, so the steering help is still on after six seconds. Once resumed, five
		// seconds turn it off.
		Wait(6);
		Assert.True(Game.HelpSteer.enabled);
		Tap("GameManager", "PauseGo");
		Assert.True(Shown("Controls") && !Shown("PausePage"));
		Wait(5);
		Assert.False(Game.HelpSteer.enabled);
		Tap("GameManager", "Store_Show");
		Assert.True(Shown("StorePage"));
		Tap("GameManager", "Store_Hide");
		Assert.False(Shown("StorePage"));
	}

	[Fact]
	public void RetryReloadsTheLevelAndHomeGoesToTheMenu()
	{
		Play(3);
		Savepoints.savepoint1 = true;
		GameManager first = Game;
		Tap("Canvas", "Retry_Pressed");
		// Retry clears the save point at once. The loading page then slides in, with its left half
		// at x −300 after 0.4 s, before the level reloads.
		Assert.False(Savepoints.savepoint1);
		Wait(0.4f);
		Assert.True(Shown("LoadingPage"));
		Assert.Equal(-300, Find("LoadingLeft").transform.localPosition.x, 1);
		Wait(1);
		Assert.NotSame(first, Game);
		Assert.True(Shown("Level3"));
		Tap("Canvas", "Home_Pressed");
		Wait(1.4f);
		Assert.True(Shown("MenuManager"));
	}

	[Theory]
	[InlineData(9, true)]
	[InlineData(10, false)]
	public void NextLevelOpensLevelSelectUpToNineAndTheMenuAbove(int level, bool levelSelect)
	{
		Play(level);
		// Both menu flags are cleared first, so the assertions show which page NextLevel chose.
		MenuManager.Is_LevelSelPage = MenuManager.Is_MenuPage = false;
		Tap("Canvas", "NextLevel_Pressed");
		Wait(1.4f);
		Assert.True(Shown("MenuManager"));
		Assert.Equal(levelSelect, MenuManager.Is_LevelSelPage);
		Assert.Equal(!levelSelect, MenuManager.Is_MenuPage);
	}

	[Fact]
	public void CamerasGoFromBackToFollowSwitchInTurnAndSwipe()
	{
		Play(3);
		Transform camera = Find("MainCamera").transform;
		// The camera starts behind the bus. After 5.5 s it moves to follow view 1, and each switch
		// cycles 2, 3, then back to 1.
		Assert.Equal("(0.00, 4.50, -14.00)", camera.position.ToString());
		Wait(5.5f);
		Assert.Equal(1, CameraFollow.camviewvalue);
		Assert.Equal("(0.00, 8.00, -16.00)", camera.position.ToString());
		int[] views = new int[3];
		for (int i = 0; i < 3; i++)
		{
			Tap("MainCamera", "CameraSwitch");
			views[i] = CameraFollow.camviewvalue;
		}
		Assert.Equal(new[] { 2, 3, 1 }, views);

		CameraFollow follow = camera.GetComponent<CameraFollow>();
		CraneCameraControl swipe = CraneCameraControl.obj;
		// Two taps leave the follow camera on; the third hands control to the swipe camera. The
		// door cameras switch back and forth the same way.
		Tap("CameViewManager", "Enable_Camms");
		Tap("CameViewManager", "Enable_Camms");
		Assert.True(follow.enabled && !swipe.enabled);
		Tap("CameViewManager", "Enable_Camms");
		Assert.True(!follow.enabled && swipe.enabled);
		Wait(0.1f);
		Vector3 before = camera.position;
		// A nonzero swipe fed through one frame must move the swiped camera.
		SceneLoop.swipe = 10;
		SceneLoop.Frame();
		Assert.NotEqual(before.ToString(), camera.position.ToString());
		Tap("CameViewManager", "DoorOpenCam");
		Assert.True(follow.enabled && !swipe.enabled);
		Tap("CameViewManager", "DoorCloseCam");
		Assert.True(!follow.enabled && swipe.enabled);
	}

	[Fact]
	public void BusChoiceCameraGlidesToThePlaceAndPBringsItBack()
	{
		Play(3);
		Tap("Canvas", "Home_Pressed");
		Wait(1.4f);
		Transform camera = Find("MainCamera").transform;
		// On the bus choice screen the camera glides to x 40.5 for choice 2 within four seconds.
		// Pressing P brings it back to 0.5.
		Tap("MainCamera", "At_FirstTruck", 2);
		Wait(4);
		Assert.Equal(40.5f, camera.position.x, 1);
		SceneLoop.key = KeyCode.P;
		Wait(4);
		Assert.Equal(0.5f, camera.position.x, 1);
	}

	[Fact]
	public void LevelOneTutorialRunsTheSwipeDemoThenFreesTheControls()
	{
		Play(1);
		Wait(5);
		Text help = Find("HelpText").GetComponent<Text>();
		// Five seconds into level 1 the tutorial asks for view changes with the side controls
		// blocked. Three rounds of switching move it on to the swipe step, and it clears itself
		// after 3.5 s more.
		Assert.True(Shown("HandImage") && help.text == "Tap to change the view");
		Assert.False(Find("Left").GetComponent<Image>().raycastTarget);
		for (int i = 0; i < 3; i++)
		{
			Tap("MainCamera", "CameraSwitch");
			Tap("CameViewManager", "Enable_Camms");
			Tap("Help", "viewChange");
		}
		Wait(1.5f);
		Assert.True(Shown("HandImage") && help.text == "Swipe to Rotate view");
		Wait(3.5f);
		Assert.False(Shown("HandImage") || help.enabled);
		Assert.True(Find("Left").GetComponent<Image>().raycastTarget && Game.HelpSteer.enabled);
		Wait(5);
		Assert.False(Game.HelpSteer.enabled);
	}

	[Fact]
	public void SeatedPassengersSitThenWaveInTurn()
	{
		Play(3);
		// Reset first so the assertion proves boarding starts the sitting animation. Waving comes
		// after eight seconds, and sitting returns later.
		CharsSittingAnim.sitting = false;
		PickUp();
		Wait(0.1f);
		Assert.True(CharsSittingAnim.sitting);
		Wait(8);
		Assert.True(CharsSittingAnim.waving);
		Wait(15);
		Assert.True(CharsSittingAnim.sitting);
	}

	[Fact]
	public void VolumeSliderSetsTheMusicVolume()
	{
		Play(3);
		Wait(2);
		Tap("GameManager", "PauseCome");
		// Setting the slider while paused must carry through to the music volume within a frame.
		Find("Volume").GetComponent<Slider>().value = 0.3f;
		Wait(0.1f);
		Assert.Equal(0.3f, Game.BG_MP3.volume, 3);
	}

	[Fact]
	public void ServiceAndBuyButtonsReachTheirStandInsAndUnlockNothing()
	{
		Play(3);
		string[] buttons = { "Sound_Btn", "Achievements_Pressed", "LeaderBoard_Pressed", "SignIn", "WatchVid500_Pressed", "FbShare_Pressed", "MoreGames_Pressed",
			"Buy1_Pressed", "Buy2_Pressed", "Buy3_Pressed", "Buy4_Pressed", "Buy5_Pressed", "UnlockLevels_Pressed", "UnlockBuses_Pressed", "UnlockLevelsBuses_Pressed" };
		foreach (string button in buttons)
			Tap("Canvas", button);
		string said = log.ToString();
		foreach (string asked in new[] { "sound BUTTON at", "Play Games: achievements", "Play Games: leaderboard", "Play Games: sign-in asked",
			"no video ready, no Coins given", "Facebook: share asked", "Ads: more games" })
			Assert.Contains(asked, said);
		// The five buy buttons and the three unlock buttons make eight product requests, each
		// reported as unpaid. Saved levels and buses stay as Play set them.
		for (int product = 0; product < 8; product++)
			Assert.Contains("Purchaser: product " + product + " not bought, unpaid", said);
		Assert.Equal(3, PlayerPrefs.GetInt(StaticVariables.prefs_Lvls));
		Assert.Equal("10000", PlayerPrefs.GetString(StaticVariables.TotalUnlocked_Bus));
	}
}
