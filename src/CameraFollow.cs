/*
 * Drives a camera that moves between fixed anchor objects around a vehicle, with the mode chosen
 * by the shared static camviewvalue. Start looks up the vehicle and the anchors by name or tag and
 * detaches CAMPOS from its parent. After five seconds it switches from the mode 5 rear view set in
 * Awake to mode 1. FixedUpdate then moves, turns and reparents the camera each physics step
 * according to the current mode, and CameraSwitch cycles between modes 1 to 3.
 */
using UnityEngine;
using System.Collections;

public class CameraFollow : MonoBehaviour
{
	public float heightDamping;

	public float rotationDamping;

	public Transform Player1;
    public Vector3 relCameraPos;
    private float relCameraPosMag;
    private Vector3 newPos;
	/// <summary>
	/// Static, so every instance shares one mode: values 1 to 5 each pick a branch in FixedUpdate,
	/// and any other value leaves the camera where it is.
	/// </summary>
	public static int camviewvalue;
	public Vector3 camview1;
    private GameObject CubeCamara;
    private GameObject Door_Camara;
    private GameObject Back_Camara;
    private GameObject FrontCam;
    private GameObject CamCentre;
    private GameObject Gates;
    private GameObject GameM;
    float distance = 21.0f;
    float height = 16.0f;
    public float angle;
    public float smooth1 = 6.0f;
	
	float SlowRotationValue = 0.1f;

    void Awake()
    {
        camviewvalue = 5;
    }
   public GameObject Campos;

    void Start()
    {
        Player1 = GameObject.FindGameObjectWithTag("Vehicle").transform;
     
        Back_Camara = GameObject.Find("BACKCAM");
       
        Campos = GameObject.Find("CAMPOS");
        CubeCamara = GameObject.Find("CUBECAM");
        FrontCam = GameObject.Find("FRONTCAM");
        CamCentre = GameObject.Find("PLAYERCAM");
        Door_Camara = GameObject.Find("DOORCAM");

        GameM = GameObject.Find("GameManager");
        Gates = GameObject.FindGameObjectWithTag("GATE");
        // Detached so that the world positions written to Campos in modes 1 and 3 are not shifted
        // by a parent's movement.
        Campos.transform.parent = null;
		
		if(StaticVariables.my_levelSelected!=1) {
            StartCoroutine(FirstLook(5));
			
		} else {
            StartCoroutine(FirstLook(5));
        }
    }

    IEnumerator FirstLook(int _delay)
    {
        yield return new WaitForSeconds(_delay);
        camviewvalue = 1;
    }

    /// <summary>
    /// Places the camera distance units behind the player along a yaw eased toward the player's yaw
    /// minus angle, at a height eased toward the player's height plus height, then lowers it by 0.4
    /// and adds 1 to z.
    /// </summary>
    void Cam()
    {
        float wantedAngle = Player1.eulerAngles.y - angle;
        float wantedHeight = Player1.position.y + height;

        float currentAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        currentAngle = Mathf.LerpAngle(currentAngle, wantedAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentAngle, 0);

        transform.position = Player1.position;
        transform.position -= currentRotation * Vector3.forward * distance;
        transform.position = new Vector3(transform.position.x, currentHeight - 0.4f, transform.position.z + 1);
    }

	void FixedUpdate()
	{
        // No camera update at all while CraneCameraControl.obj exists and reports islevelFial.
        if (CraneCameraControl.obj && CraneCameraControl.obj.islevelFial)
            return;

        if (camviewvalue == 1)
        {
            // At a 0.02 s physics step, 10 * 0.02 = 0.2, so Campos closes a fifth of its gap to
            // CUBECAM each step.
            Campos.transform.position = Vector3.Lerp(Campos.transform.position, CubeCamara.transform.position, 10 * Time.deltaTime);
            transform.position = Vector3.Lerp(transform.position, new Vector3(Campos.transform.position.x, Campos.transform.position.y + 2, Campos.transform.position.z), 10 * Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(Campos.transform.position), Time.deltaTime);
            transform.LookAt(CamCentre.transform);
            // Reparenting keeps the camera carried along with CUBECAM between physics steps.
            transform.parent = CubeCamara.transform;
        }

        if (camviewvalue == 2)
        {
            transform.position = FrontCam.transform.position;
            transform.rotation = FrontCam.transform.rotation;
            transform.parent = FrontCam.transform;
        }
        if (camviewvalue == 3)
        {
            // With the arguments in this order, Campos is set close to CUBECAM and keeps only 3 *
            // deltaTime of its previous offset (0.06 at a 0.02 s step).
            Campos.transform.position = Vector3.Lerp(CubeCamara.transform.position, Campos.transform.position, 3 * Time.deltaTime);
            transform.position = Vector3.Lerp(transform.position, new Vector3(Campos.transform.position.x, Campos.transform.position.y + 40, Campos.transform.position.z - 3), 3 * Time.deltaTime);
            transform.LookAt(FrontCam.transform);
            transform.parent = CubeCamara.transform;
        }
        if (camviewvalue == 4)
        {
            transform.position = Vector3.Lerp(transform.position, Door_Camara.transform.position, 2 * Time.deltaTime);
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y, transform.position.z), 3 * Time.deltaTime);
            transform.LookAt(Gates.transform);
            transform.parent = null;
            print("camviewVal:" + camviewvalue);
        }
        if (camviewvalue == 5)
        {
            transform.parent = Back_Camara.transform;
            // At a 0.02 s step, 50 * 0.02 = 1, and Lerp clamps t to 1, so the camera lands on the
            // target each step.
            transform.position = Vector3.Lerp(transform.position, new Vector3(Back_Camara.transform.position.x, Back_Camara.transform.position.y + 0.5f, Back_Camara.transform.position.z), Time.deltaTime * 50);
            transform.rotation = Quaternion.Lerp(transform.rotation, Back_Camara.transform.rotation, Time.deltaTime * 50);
        }
    }

	public void CameraSwitch()
	{
		camviewvalue++;
		// From 3 the mode wraps to 1. Because the check is greater than 3, a current mode of 4 or
		// 5 also ends at 1.
		if(camviewvalue>3)
		{
			camviewvalue = 1;
		}
	}
}
