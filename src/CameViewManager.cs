/*
 * Switches between a follow camera and a swipe-controlled crane camera by enabling one script and
 * disabling the other.
 */
using UnityEngine;

public class CameViewManager : MonoBehaviour
{
    public static CameViewManager Instance;
    public CameraFollow view_Cam;
    public CraneCameraControl Swipe_Cam;
    public int Count;
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        view_Cam.enabled = true;
        Swipe_Cam.enabled = false;
        Count = 0;
    }



    public void Enable_Camms()
    {
        Count++;
        // Calls run in a cycle of three: the first enables the follow camera, the second changes
        // nothing, and the third enables the swipe camera and resets Count.
        if (Count == 1)
        {
            view_Cam.enabled = true;
            Swipe_Cam.enabled = false;
        }
        if (Count >= 3)
        {
            view_Cam.enabled = false;
            Swipe_Cam.enabled = true;
            Count = 0;
        }
    }

    public void DoorOpenCam()
    {
        if (view_Cam != null)
        {
            view_Cam.enabled = true;
        }
        Swipe_Cam.enabled = false;
    }

    public void DoorCloseCam()
    {

        view_Cam.enabled = false;

        Swipe_Cam.enabled = true;

    }

}
