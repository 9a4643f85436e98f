using UnityEngine;

public class StaticVariables
{
	public static string LoadScene;
	public static bool Is_LoadedFromGame;
	public static bool Is_LevelComplete;
	public static bool Is_LevelFailed;
	public static bool Is_GameStart;
	public static int my_levelSelected = 1;
	public static int my_busSelected = 1;

	// PlayerPrefs keys.
	public static string prefs_Lvls = "UnlockedLevels";
	public static string TotalUnlocked_Bus = "UnlockedBuses";

	static StaticVariables()
	{
		// A first run has one level and the first of five buses unlocked.
		if (!PlayerPrefs.HasKey(prefs_Lvls)) PlayerPrefs.SetInt(prefs_Lvls, 1);
		if (!PlayerPrefs.HasKey(TotalUnlocked_Bus)) PlayerPrefs.SetString(TotalUnlocked_Bus, "10000");
	}
}
