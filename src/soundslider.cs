using UnityEngine;
using UnityEngine.UI;

public class soundslider : MonoBehaviour {

	public Slider Control;
	public AudioSource mySound;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Set every frame, so the slider range should match the 0 to 1 volume range.
		mySound.volume = Control.value;
	}
}
