using UnityEngine;

public class MenuManager : MonoBehaviour
{
	// Which page the menu opens on.
	public static bool Is_LevelSelPage;
	public static bool Is_MenuPage;
}
