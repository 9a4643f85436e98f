/*
 * Runs one gameplay scene. On wake it shows only the level and bus chosen in StaticVariables and
 * resets the win, fail and started flags. Start then shows the controls, plays background music
 * and fills the price labels. Other code calls LevelWin_M or LevelFail_M once the matching
 * StaticVariables flag is set; each swaps panels, sounds and ad status, and a win also adds 1000
 * to the saved score, raises the saved level count and checks achievements. The remaining methods
 * toggle panels, and the loading ones tween a value from 0 to 1 before loading a scene
 * asynchronously.
 */
using UnityEngine;

using UnityEngine.UI;
using VADemos.CarParking;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour
{

	/// <summary>
	/// Set in Awake so other scripts can reach this scene's manager; each scene load replaces it
	/// with the new instance.
	/// </summary>
	public static GameManager Instance = null;
	public GameObject[] Levels;
	public GameObject[] Bus;


	public GameObject LevelComplete_UI;
	public GameObject LevelFail_UI;


	public GameObject  Pause_UI;
	public GameObject  Controls_UI;
	public GameObject SavePoint_UI;
	public GameObject StorePage_UI;
	public GameObject PauseBtn;
	public GameObject BlackBg;

	public AudioSource LF_MP3;
	public AudioSource LC_MP3;
	public AudioSource BG_MP3;

	/// <summary>
	/// TOTALSCORE mirrors the score saved under the "BUSSIMULATOR" key after a win, and LEVELSCORE
	/// holds that win's fixed 1000 points.
	/// </summary>
	public static int TOTALSCORE;
	public static int LEVELSCORE;
	/// <summary>
	/// Copied from StaticVariables.my_levelSelected in Start rather than Awake;
	/// LevelOneHelpManager.Start reads it to decide whether to run the tutorial.
	/// </summary>
	public static int PresentLevel;
	public static int keyCollectedNumber;
	public GameObject ParkingBars;
	public Color saveColor;

	public Image LoadingBG;
	public GameObject[] LoadingPageStuff;

	public Text[] Pricetexts;

	public GameObject Steer;
	public GameObject[] Arrows;

	public Image HelpSteer;
	private GameObject NewLevel;

	void Awake()
	{
		// PauseCome sets the time scale to 0, so this restores normal time whenever the scene
		// starts again.
		Time.timeScale = 1;
		Instance =this;
		Selected_LevelsEnable();
		Selected_Bus_Enable();
		StaticVariables.Is_LevelComplete = false;
		StaticVariables.Is_LevelFailed = false;
		StaticVariables.Is_GameStart = true;
		// The loading overlay starts hidden; LoadLevelToRetry and LoadLevelToMenu show it.
		LoadingBG.enabled = false;
		LoadingBG.transform.parent.gameObject.SetActive(false);
		BlackBg.SetActive (false);
	}

	/// <summary>
	/// The active bus picked in Selected_Bus_Enable, which LifeContinueAtSavePoint moves; it stays
	/// null if my_busSelected matches no slot.
	/// </summary>
	private GameObject MyBus;
	void Start()
	{
		// Hides every panel and the pause button first, then turns back on only the controls and
		// the pause button.
		AllMayam ();
		Controls_UI.SetActive(true);
		PauseBtn.SetActive (true);
		PresentLevel = StaticVariables.my_levelSelected;
		Debug.Log("Current Lvl: " + PresentLevel);
		
		For_Sounds ();

		// Level 1 hides the parking bars and shows the steering hint for five seconds.
		if(PresentLevel== 1) 
		{
			ParkingBars.SetActive(false);
			Active_HelpPage();
		}

	if(AdsManager.Instance)
	{
		AdsManager.Instance.SetStatus(ReachedPage.InGame, 0);
	}
	GPlusButtonHandler.Instance.Hide();


	// Each price label i pairs with productIds[i], and it shows "BUY" until a string is saved
	// under that product id. With no ads manager there are no product ids, so the labels stay as set.
	if(AdsManager.Instance)
	for (int i = 0; i < Pricetexts.Length; i++)
	{
	                 Pricetexts[i].text = PlayerPrefs.GetString(AdsManager.Instance.productIds[i].id, "BUY");
	} 

	}




	/// <summary>
	/// Shows the steering hint, then Invoke calls _Deactivate by name after 5 seconds to hide it.
	/// </summary>
	public void Active_HelpPage()
	{
		HelpSteer.enabled = true;
		Invoke("_Deactivate", 5);
	}
	public void _Deactivate()
	{
		HelpSteer.enabled = false;
	}

	/// <summary>
	/// Starts the background music, stops the win and fail clips, and tweens the music volume to 1
	/// over 2 seconds.
	/// </summary>
	private void For_Sounds ()
	{

		BG_MP3.Play ();
		LF_MP3.Stop ();
		LC_MP3.Stop ();
		iTween.AudioTo (BG_MP3.gameObject, iTween.Hash ("audiosource", BG_MP3, "volume", 1.0f, "time", 2.0f));
	}



	/// <summary>
	/// Hides every panel and the pause button, Controls_UI included, so callers turn on only what
	/// they need afterwards.
	/// </summary>
	public void AllMayam()
	{
		PauseBtn.SetActive (false);

		SavePoint_UI.SetActive (false);
		LevelFail_UI.SetActive (false);
		LevelComplete_UI.SetActive (false);
		Pause_UI.SetActive (false);
		Controls_UI.SetActive (false);

	}

	/// <summary>
	/// Levels are numbered from 1: my_levelSelected 3 turns on Levels[2] and turns off every other
	/// level, while a number outside 1..Length leaves none on.
	/// </summary>
	private void Selected_LevelsEnable ()
	{
		for (int i = 0; i < Levels.Length; i++)
		{
			Levels [i].SetActive (false);
			if (StaticVariables.my_levelSelected == i + 1) 
			{
				Levels [i].SetActive (true);
				Debug.Log ("MyLevel: " + i);
			}

		}
	}
	
	/// <summary>
	/// Uses the same 1-based choice for buses and also keeps the chosen bus in MyBus.
	/// </summary>
	private void Selected_Bus_Enable ()
	{
		for (int i = 0; i < Bus.Length; i++)
		{

			if (StaticVariables.my_busSelected == i + 1) 
			{
				MyBus = Bus [i];
				MyBus.SetActive (true);
				Debug.Log ("MyBus:: " + i);
			}
			else 
			{
				Bus [i].SetActive (false);
			}
		}
	}


	/// <summary>
	/// Is_GameStart is cleared on every call. The panel, score and level unlock run only when the
	/// level is complete, not failed, and the win panel is not yet shown, so a second call does not
	/// add the score twice. Sounds, ads, the leaderboard push and achievement checks run on every
	/// call.
	/// </summary>
	public void LevelWin_M ()
	{
		StaticVariables.Is_GameStart = false;
		if (StaticVariables.Is_LevelComplete && !StaticVariables.Is_LevelFailed && !LevelComplete_UI.activeInHierarchy) 
		{
			AllMayam ();

			LEVELSCORE = 1000;
			// Adds 1000 to the saved total, using the current static TOTALSCORE as the default
			// when nothing is saved; for example, a saved 3000 becomes 4000.
			TOTALSCORE = LEVELSCORE + PlayerPrefs.GetInt ("BUSSIMULATOR", TOTALSCORE);
			SaveScore ();
			Controls_UI.SetActive (false);
			LevelComplete_UI.SetActive (true);
			BlackBg.SetActive (true);

			// Unlocks the next level only when the level just won is the highest reached. With a
			// saved 4, winning level 4 stores 5, while replaying level 2 leaves 4.
			if (PresentLevel >= PlayerPrefs.GetInt(StaticVariables.prefs_Lvls))
			{
				int new_levelSelected =  PlayerPrefs.GetInt(StaticVariables.prefs_Lvls) + 1;
				PlayerPrefs.SetInt (StaticVariables.prefs_Lvls, new_levelSelected);
			}
		}
		//Sounds
		BG_MP3.Stop ();
		LC_MP3.Play ();


		GPlusButtonHandler.Instance.Show();

		if(AdsManager.Instance)
		{
			// The ad status change waits for the ad manager's own level complete delay, and the
			// rate and share dialogs are given the level number.
			AdsManager.Instance.SetStatusWithDelay(ReachedPage.LevelComplete,AdsManager.Instance.levelCompleteAdDelay,0);
			AdsManager.Instance.ShowRateDialog(PresentLevel);
			AdsManager.Instance.ShowShareDialog(PresentLevel);
		}
		if(PlayGameServicesHandler.Instance)
		{
			PlayGameServicesHandler.Instance.PushScoreToLeaderBoard(TOTALSCORE, null);
		}
		CheckAch_Unlock ();
	}
	
	
	//Call this function when level Fail
	public void LevelFail_M ()
	{
		// As in LevelWin_M, the panels change only once per failure. With Savepoints.savepoint1
		// set, the save point offer is shown instead of the fail panel.
		StaticVariables.Is_GameStart = false;
		if (StaticVariables.Is_LevelFailed && !StaticVariables.Is_LevelComplete && !LevelFail_UI.activeInHierarchy) 
		{
			AllMayam ();
			Controls_UI.SetActive (false);
			BlackBg.SetActive (true);
			
			
			if(Savepoints.savepoint1)
			{
				SavePoint_UI.SetActive (true);
				
			}
			else {
				LevelFail_UI.SetActive (true);	
			}
		}
		//Sounds
		BG_MP3.Stop ();
		LF_MP3.Play ();
		
		
		if(AdsManager.Instance)
		{
			AdsManager.Instance.SetStatusWithDelay(ReachedPage.LevelFail,AdsManager.Instance.levelFailAdDelay,0);
			GPlusButtonHandler.Instance.Show();
		}
	}
	
	
	/// <summary>
	/// Treats the saved bus unlock string as one character per bus and needs at least five
	/// characters; a '1' at index 1 to 4 unlocks an achievement. It also compares the saved level
	/// count to 2, 5, 7, 8, 9 and 10. Achievement indices do not follow level order: level 7 maps
	/// to 2 and level 5 maps to 3.
	/// </summary>
	public void CheckAch_Unlock ()
	{
		char[] unlockedBuses = PlayerPrefs.GetString (StaticVariables.TotalUnlocked_Bus).ToCharArray ();
		
		if (PlayerPrefs.GetInt (StaticVariables.prefs_Lvls) >= 2) {
			PlayGameServicesHandler.Instance.UnlockAchievement(0);
		}
		
		if (unlockedBuses [1] == '1') {
			PlayGameServicesHandler.Instance.UnlockAchievement(1);
		}
		
		//Level 5
		if (PlayerPrefs.GetInt (StaticVariables.prefs_Lvls) >= 5) {
			PlayGameServicesHandler.Instance.UnlockAchievement(3);
		}
		
		//Level 7
		if (PlayerPrefs.GetInt (StaticVariables.prefs_Lvls) >= 7) {
			PlayGameServicesHandler.Instance.UnlockAchievement(2);
		}
		
		//Level 9
		if (PlayerPrefs.GetInt (StaticVariables.prefs_Lvls) >= 9) {
			PlayGameServicesHandler.Instance.UnlockAchievement(4);
		}
		
		//Level 10
		if (PlayerPrefs.GetInt (StaticVariables.prefs_Lvls) >= 10) {
			PlayGameServicesHandler.Instance.UnlockAchievement(5);
		}
		
		if (unlockedBuses [2] == '1') {
			PlayGameServicesHandler.Instance.UnlockAchievement(6);
		}
		
		//Level 8
		if (PlayerPrefs.GetInt (StaticVariables.prefs_Lvls) >= 8) {
			PlayGameServicesHandler.Instance.UnlockAchievement(7);
		}
		
		if (unlockedBuses [3] == '1') {
			PlayGameServicesHandler.Instance.UnlockAchievement(8);
		}
		
		if (unlockedBuses [4] == '1') {
			PlayGameServicesHandler.Instance.UnlockAchievement(9);
		}
	}





	
	
	/// <summary>
	/// Writes TOTALSCORE under "BUSSIMULATOR" and reads the stored value back into TOTALSCORE.
	/// </summary>
	public static void SaveScore ()
	{
		PlayerPrefs.SetInt ("BUSSIMULATOR", TOTALSCORE);
		TOTALSCORE = PlayerPrefs.GetInt("BUSSIMULATOR", TOTALSCORE);
	}
	
	/// <summary>
	/// Pauses by setting the time scale to 0, which freezes scaled time; PauseGo undoes each of
	/// these steps.
	/// </summary>
	public void PauseCome()
	{
		StaticVariables.Is_GameStart = false;
		Controls_UI.SetActive (false);
		Pause_UI.SetActive (true);
		Time.timeScale = 0f;
		
	}
	
	public void PauseGo ()
	{
		StaticVariables.Is_GameStart = true;
		Controls_UI.SetActive (true);
		Pause_UI.SetActive (false);
		Time.timeScale = 1f;
	}
	
	public void Store_Show() {
		StorePage_UI.SetActive (true);
	}

	public void Store_Hide()
	{
		StorePage_UI.SetActive (false);
	}

	/// <summary>
	/// Moves the bus to the save point and turns it to y 60, then reloads the current scene.
	/// </summary>
	public void LifeContinueAtSavePoint()
	{

		SavePoint_UI.SetActive (false);

		if (Savepoints.savepoint1) {
			MyBus.transform.position = Savepoints.savePointObj1.transform.position;
			iTween.RotateTo (MyBus, iTween.Hash ("y", 60f, "delay", 0));
		}
		Debug.Log ("scene loaded");
		Application.LoadLevel (Application.loadedLevel);

	}

	/// <summary>
	/// Declining the save point falls back to the normal fail panel.
	/// </summary>
	public void CloseLifeAtSavePoint()
	{
		SavePoint_UI.SetActive (false);
		LevelFail_UI.SetActive (true);

	}
	public void ShowAtSavePoint()
	{
		SavePoint_UI.SetActive (true);
	}
	
	/// <summary>
	/// Starts each loading page element's MoveUIBase animation, so every element needs that
	/// component, then shows the loading overlay after 0.3 seconds.
	/// </summary>
	public void LoadLoadingPageTo_Retry()
	{
		
		for (int i = 0; i < LoadingPageStuff.Length; i++)
		{
			LoadingPageStuff[i].GetComponent<MoveUIBase>().CallStart();
		}
		Invoke("LoadLevelToRetry", 0.3f);
		
	}
	void LoadLevelToRetry()
	{
		LoadingBG.enabled = true;
		LoadingBG.transform.parent.gameObject.SetActive(true);
		// The tween runs only when Is_LoadedFromGame is set. It goes from 0 to 1 over 0.5 seconds
		// after a 0.5 second delay and calls FillAmountValueToRetry on each update; otherwise the
		// overlay shows and no scene loads.
		if (StaticVariables.Is_LoadedFromGame)
				{
						iTween.ValueTo (gameObject, iTween.Hash ("from", 0, "to", 1, "time", 0.5f,
			                                                     "easetype", iTween.EaseType.linear, "onupdate", "FillAmountValueToRetry", "delay", 0.5f));
		
				}
	}

	void FillAmountValueToRetry (float currentVal)
	{
		// Loads the "GameBus" scene only at the tween's final value of 1 and hands the load
		// operation to ProgressBar.
		if (currentVal >= 1) {
			ProgressBar.Instance.AsyncOperationObj = Application.LoadLevelAsync ("GameBus");
			Debug.Log("loadScene: Game");
		}
	}
	
	
	/// <summary>
	/// Follows the same sequence as the retry path but ends in the "MenuBus" scene.
	/// </summary>
	public void LoadLoadingPageTo_Menu()
	{
		
		for (int i = 0; i < LoadingPageStuff.Length; i++)
		{
			LoadingPageStuff[i].GetComponent<MoveUIBase>().CallStart();
		}
		Invoke("LoadLevelToMenu", 0.3f);
		
	}
	void LoadLevelToMenu()
	{
		LoadingBG.enabled = true;
		 LoadingBG.transform.parent.gameObject.SetActive(true);
		if (StaticVariables.Is_LoadedFromGame)
		{
			iTween.ValueTo (gameObject, iTween.Hash ("from", 0, "to", 1, "time", 0.5f,
			                                         "easetype", iTween.EaseType.linear, "onupdate", "FillAmountValueToMenu", "delay", 0.5f));
			
		}
	}
	
	void FillAmountValueToMenu (float currentVal)
	{
		if (currentVal >= 1) 
		{
			ProgressBar.Instance.AsyncOperationObj = Application.LoadLevelAsync("MenuBus");
			Debug.Log("loadScene: Menu");
		}
	}
	
	/// <summary>
	/// Sets level 2 and bus 1 in StaticVariables; Awake reads these, so they take effect on the
	/// next scene load.
	/// </summary>
	public void TestLevelFunction()
	{
		StaticVariables.my_levelSelected = 2;
		StaticVariables.my_busSelected = 1;
	}
	

}
