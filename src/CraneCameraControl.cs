using UnityEngine;

/// <summary>
/// The swipe camera: a horizontal swipe orbits it round the vehicle, always looking at it.
/// </summary>
public class CraneCameraControl : MonoBehaviour
{
	public static CraneCameraControl obj;
	public bool islevelFial;
	public float distance = 18;
	public float height = 8;
	public float swipeSpeed = 5;

	Transform Player1;
	float angle;

	void Awake()
	{
		obj = this;
	}

	void Start()
	{
		Player1 = GameObject.FindGameObjectWithTag("Vehicle").transform;
	}

	void Update()
	{
		if (islevelFial)
			return;
		angle += Input.GetAxis("Mouse X") * swipeSpeed;
		// CameraFollow hangs the camera on the bus's anchors; the swipe view moves it freely.
		transform.parent = null;
		transform.position = Player1.position + Quaternion.Euler(0, angle, 0) * new Vector3(0, height, -distance);
		transform.LookAt(Player1);
	}
}
