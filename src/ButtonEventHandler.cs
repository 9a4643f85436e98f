/*
 * Routes UI button clicks to the game's singleton managers. Nearly every handler first plays the
 * BUTTON clip from Resources at the main camera's position, then forwards to GameManager,
 * PlayGameServicesHandler, AdsManager, FacebookHandler or Purchaser. Handlers that leave the level
 * share one order: set static navigation flags, name GameBus as the scene to load, ask GameManager
 * for a loading page, then set Is_LoadedFromGame. The class keeps no state of its own; all shared
 * state lives in those static fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonEventHandler : MonoBehaviour
{
	/// <summary>
	/// Plays only the click sound. The same call opens every other handler except SignIn, and it
	/// needs a GameObject tagged MainCamera, because FindWithTag returns null when none exists.
	/// </summary>
	public void Sound_Btn(){
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
	}
    public void ResumeSP_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        print("resume pressed");
        GameManager.Instance.LifeContinueAtSavePoint();
    }

    public void CloseResumeSP_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        print("closing the savepoint offer");
        GameManager.Instance.CloseLifeAtSavePoint();
    }


    public void NextLevel_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        // Levels up to 9 send the player to level selection and later ones to the main menu.
        // Finishing level 9 sets Is_LevelSelPage, while level 10 sets Is_MenuPage. Only one flag
        // is set here; the other keeps its current value.
        if (GameManager.PresentLevel <= 9)
        {
            MenuManager.Is_LevelSelPage = true;
        }
        else
        {
            MenuManager.Is_MenuPage = true;
        }

        GameManager.Instance.AllMayam();
        // The scene name is assigned before the loading page is requested, and Is_LoadedFromGame
        // only after it; Home_Pressed and Retry_Pressed keep the same order.
        StaticVariables.LoadScene = "GameBus";
        GameManager.Instance.LoadLoadingPageTo_Menu();
        StaticVariables.Is_LoadedFromGame = true;

        print("nextpressed");
    }

    public void Home_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        // Restores normal time flow in case a pause set the scale to zero, which would otherwise
        // stall anything driven by scaled time.
        Time.timeScale = 1;
        StaticVariables.LoadScene = "GameBus";
        GameManager.Instance.LoadLoadingPageTo_Menu();
        StaticVariables.Is_LoadedFromGame = true;
        print("homepressed");

    }

    public void Retry_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        Time.timeScale = 1;
        // Clears the savepoint1 flag before reloading, whereas ResumeSP_Pressed continues from a
        // save point instead.
        Savepoints.savepoint1 = false;       
        print("retrypressed");
        StaticVariables.LoadScene = "GameBus";
        // Requests the retry variant of the loading page rather than the menu one.
        GameManager.Instance.LoadLoadingPageTo_Retry();
        StaticVariables.Is_LoadedFromGame = true;


    }

    public void Achievements_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        PlayGameServicesHandler.Instance.ShowAcheivements();

    }

    public void LeaderBoard_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        PlayGameServicesHandler.Instance.ShowLeaderBoard(null);

    }
    public void SignIn()
    {
        // Unlike the other handlers, this one plays no click sound.
        PlayGameServicesHandler.Instance.PlayGamesButtonClick();
        print("sign");
    }

    public void WatchVid500_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        // Only requests a rewarded video tagged RewardType.Coins; this handler grants nothing
        // itself.
        AdsManager.Instance.ShowRewardedVideo(RewardType.Coins);

        print("500Vidpressed");
    }
    public void FbShare_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        FacebookHandler.Instance.Share();

    }

    public void MoreGames_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        AdsManager.Instance.ShowMoreGames();
        print("moregamespressed");
    }
    public void Buy1_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        // Buy1 to Buy5 pass product indices 0 to 4, and the three unlock handlers pass 5, 6 and 7,
        // so no two handlers share an index.
        Purchaser.Instance.BuyProductID(0);
        print("Buy1_Pressed");
    }
    public void Buy2_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        Purchaser.Instance.BuyProductID(1);
        print("Buy1_Pressed");
    }
    public void Buy3_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        Purchaser.Instance.BuyProductID(2);
        print("Buy1_Pressed");
    }
    public void Buy4_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        Purchaser.Instance.BuyProductID(3);
        print("Buy1_Pressed");
    }
    public void Buy5_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        Purchaser.Instance.BuyProductID(4);
        print("Buy1_Pressed");
    }

    public void UnlockLevels_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        Purchaser.Instance.BuyProductID(5);
        print("unlocklevelspressed");
    }
    public void UnlockBuses_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        Purchaser.Instance.BuyProductID(6);
        print("unlockbikespressed");
    }

    public void UnlockLevelsBuses_Pressed()
    {
		AudioSource.PlayClipAtPoint(Resources.Load("BUTTON") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
        Purchaser.Instance.BuyProductID(7);
        print("Buy1_Pressed");
    }
}
