// Stand-ins for the ad, sign-in, social and billing services the game calls (Unity Ads, the
// Google Play Games and Google+ sign-in, Facebook sharing, in-app purchases). They are not rebuilt:
// each prints what it was asked. No ad is ever ready, and every purchase is answered unpaid.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		/// <summary>
		/// Always false here, so every rewarded video is refused; Unity Ads reports true once an ad
		/// is loaded and ready to show.
		/// </summary>
		public static bool IsReady() { return false; }
	}
}

public enum RewardType { Coins }

public enum ReachedPage { InGame, LevelComplete, LevelFail }

public class AdsManager : MonoBehaviour
{
	public class Product { public string id; }

	public static AdsManager Instance;
	public Product[] productIds;
	public float levelCompleteAdDelay = 1, levelFailAdDelay = 1;

	void Awake() { Instance = this; }

	public void SetStatus(ReachedPage page, int index) { print("Ads: status " + page); }
	public void SetStatusWithDelay(ReachedPage page, float delay, int index) { print("Ads: status " + page + " in " + delay + " s"); }
	public void ShowRateDialog(int level) { print("Ads: rate dialog after level " + level); }
	public void ShowShareDialog(int level) { print("Ads: share dialog after level " + level); }
	public void ShowMoreGames() { print("Ads: more games"); }

	public void ShowRewardedVideo(RewardType reward)
	{
		if (!Advertisement.IsReady()) print("Ads: no video ready, no " + reward + " given");
	}
}

public class PlayGameServicesHandler : MonoBehaviour
{
	public static PlayGameServicesHandler Instance;
	public readonly HashSet<int> achievements = new HashSet<int>();
	public long score;

	void Awake() { Instance = this; }

	public void ShowAcheivements() { print("Play Games: achievements " + string.Join(",", achievements)); }
	public void ShowLeaderBoard(string board) { print("Play Games: leaderboard, score " + score); }
	public void PlayGamesButtonClick() { print("Play Games: sign-in asked"); }

	public void UnlockAchievement(int index)
	{
		achievements.Add(index);
		print("Play Games: achievement " + index + " unlocked");
	}

	public void PushScoreToLeaderBoard(long score, string board)
	{
		this.score = score;
		print("Play Games: score " + score + " pushed");
	}
}

public class GPlusButtonHandler : MonoBehaviour
{
	public static GPlusButtonHandler Instance;
	public GameObject button;

	void Awake() { Instance = this; }

	public void Show() { button.SetActive(true); }
	public void Hide() { button.SetActive(false); }
}

public class FacebookHandler : MonoBehaviour
{
	public static FacebookHandler Instance;

	void Awake() { Instance = this; }

	public void Share() { print("Facebook: share asked"); }
}

public class Purchaser : MonoBehaviour
{
	public static Purchaser Instance;

	void Awake() { Instance = this; }

	public void BuyProductID(int product) { print("Purchaser: product " + product + " not bought, unpaid"); }
}
