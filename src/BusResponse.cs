/*
 * Handles the bus's passenger calls and its collisions. Dropping passengers hides them, marks the
 * level complete and calls GameManager's win. Hitting an object tagged Obstacle marks the level
 * failed, freezes the swipe camera and calls the fail handler.
 */
using UnityEngine;

public class BusResponse : MonoBehaviour
{
	public static BusResponse Instance;
	public GameObject Passengers;

	void Awake()
	{
		Instance = this;
	}

	public void Call_PassengersToClimb()
	{
		Passengers.SetActive(true);
	}

	public void Call_PassengersToDrop()
	{
		Passengers.SetActive(false);
		StaticVariables.Is_LevelComplete = true;
		GameManager.Instance.LevelWin_M();
	}

	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "Obstacle")
		{
			StaticVariables.Is_LevelFailed = true;
			CraneCameraControl.obj.islevelFial = true;
			GameManager.Instance.LevelFail_M();
		}
	}
}
