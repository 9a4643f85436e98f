/*
 * Eases the camera each frame toward the current Truck_CamPos anchor, offset half a unit along x.
 * At_FirstTruck switches anchors, and the P key returns to the first.
 */
using UnityEngine;

public class CamForTS : MonoBehaviour
{
    public static CamForTS Instance = null;

    public GameObject[] Truck_CamPos;

    GameObject camPos;

    bool Is_Start;
    public static int clickCount;
    void Awake()
    {
    }

    void Start()
    {
        Instance = this;
        // Truck_CamPos needs at least one element.
        camPos = Truck_CamPos[0];
    }

    // Update is called once per frame
    void Update()
    {

        HandCamera();
        if (Input.GetKeyDown(KeyCode.P))
        {
            camPos = Truck_CamPos[0];
        }
    }

    public void At_FirstTruck(int pos)
    {
        Is_Start = true;
        camPos = Truck_CamPos[pos];

    }


    void HandCamera()
    {

        // A factor of 2*deltaTime closes a fixed share of the remaining gap, about 3.3% per frame
        // at 60 fps.
        transform.position = Vector3.Lerp(transform.position,
            new Vector3(camPos.transform.position.x + .5f, camPos.transform.position.y, camPos.transform.position.z), Time.deltaTime * 2);

        transform.rotation = Quaternion.Lerp(transform.rotation, camPos.transform.rotation,
             Time.deltaTime * 2);

    }

}
