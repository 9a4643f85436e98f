/*
 * Runs the level 1 tutorial. A hand image points at the camera button, and every third viewChange
 * call sends the hand through swipe gestures by chaining iTween oncomplete callbacks. After the
 * swipes it hides the hand and message, makes the control buttons clickable again and shows the
 * steering hint for five seconds. The count field is shared between tap counting and the swipe
 * loop.
 */
using UnityEngine;
using UnityEngine.UI;
using VADemos.CarParking;

public class LevelOneHelpManager : MonoBehaviour {

	public static LevelOneHelpManager Instance;
	public GameObject cameraBtn;
	public GameObject HandImage;
	public GameObject[] controlsBtn;
	public Text Matter;
	public Image HelpSteer;

	int count = 0;
	void Awake()
	{
		Instance = this;

	}
	// Use this for initialization
	void Start () {
		// Every other level skips the tutorial entirely.
		if (GameManager.PresentLevel != 1) 
		{
			return;
		}
		HandImage.SetActive (true);
		
		Matter.text = "Tap to change the view";
		
		iTween.PunchScale(HandImage, iTween.Hash("x", 0.1,
		                                                     "y", 0.1,
		                                                     "time", 0.5,
		                                                     "delay", 1,
		                                                     "onupdate", "myupdatefunction",
		                                                     "easetype", iTween.EaseType.linear,
		                                                     "looptype", "pingpong"
		                                                     ));
		
		Invoke ("SetDefault", 0);
	}

	

	void SetDefault()
	{
		cameraBtn.SetActive (true);
		// Shows the controls but blocks clicks on them until Active_HelpPage turns raycasts back
		// on.
		for (int i = 0; i < controlsBtn.Length; i++)
		{
			controlsBtn[i].SetActive(true);
			controlsBtn [i].GetComponent<Image> ().raycastTarget = false;
		}

	}



	public void viewChange()
	{
		count ++;
		
		// Every third call moves the hand left and runs SwipeRight on completion; count returns to
		// 0 so SwipeLeft can reuse it.
		if (count == 3) 
		{
			Debug.Log (count);
			iTween.MoveTo (HandImage, iTween.Hash ("x", -300, "y", 100, "time", 0.5f, "delay", 0.2, "islocal", true, "easetype", iTween.EaseType.easeInCubic, "oncomplete", "SwipeRight", "oncompletetarget", this.gameObject));
			
			count = 0;
		}
	}
	
	
	void SwipeRight()
	{
		Matter.text = "Swipe to Rotate view";
		iTween.MoveTo (Matter.gameObject, iTween.Hash ("x", 30, "y", 200, "time", 0f, "delay", 0, "islocal", true, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (HandImage, iTween.Hash ("x", 400, "y", 100, "time", 0.5f, "delay", 0.5, "islocal", true, "easeType", iTween.EaseType.easeInSine, "oncomplete", "SwipeLeft", "oncompletetarget", this.gameObject));
	}
	
	/// <summary>
	/// A count of 1 or 2 goes back to SwipeRight, so the hand swipes right three times before the
	/// third SwipeLeft calls Active_HelpPage and resets count.
	/// </summary>
	void SwipeLeft()
	{
		count++;
		if (count <= 2) 
		{
			iTween.MoveTo (HandImage, iTween.Hash ("x", -300, "y", 100, "time", 0f, "delay", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInCubic, "oncomplete", "SwipeRight", "oncompletetarget", this.gameObject));
		}
		else
		{
			iTween.MoveTo (HandImage, iTween.Hash ("x", -300, "y", 100, "time", 0f, "delay", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInCubic, "oncomplete", "Active_HelpPage", "oncompletetarget", this.gameObject));
			count = 0;
		}
		
	}


	public void Active_HelpPage()
	{
		HandImage.SetActive (false);
		Matter.enabled = false;
		for (int i = 0; i < controlsBtn.Length; i++)
		{
			controlsBtn [i].GetComponent<Image> ().raycastTarget = true;
			controlsBtn[i].SetActive(true);

		}
		HelpSteer.enabled = true;
		Invoke("_Deactivate", 5);
	}

	public void _Deactivate()
	{
		HelpSteer.enabled = false;
	}


}
