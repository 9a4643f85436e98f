using UnityEngine;

public class Savepoints : MonoBehaviour
{
	public static bool savepoint1;
	public static GameObject savePointObj1;

	void Start()
	{
		// Continuing at the save point reloads the level with savepoint1 still set.
		if (savepoint1)
		{
			GameObject.FindGameObjectWithTag("Vehicle").transform.position = transform.position;
			savePointObj1 = gameObject;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "BusFront(Clone)")
		{
			savepoint1 = true;
			savePointObj1 = gameObject;
			Debug.Log("Save point reached");
		}
	}
}
