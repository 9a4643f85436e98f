/*
 * Each time the fail page is shown, it picks one of three messages at random and starts a looping
 * punch-scale pulse on the unlock levels button after a 2 second delay.
 */
using UnityEngine;

using UnityEngine.UI;

public class LevelFailPage : MonoBehaviour {

	public GameObject UnlockLevels_Btn;
    public Text Matter;

    private string[] failText = { "Try again now!","You Failed!","Bus Crashed!"};

    private void OnEnable()
    {
        // Random.Range with ints excludes its upper bound, so the index is 0, 1 or 2.
        Matter.text = failText[Random.Range(0, failText.Length)];
        iTween.PunchScale(UnlockLevels_Btn, iTween.Hash("x", 0.1,
                                                                    "y", 0.1,
                                                                    "time", 0.5,
                                                                    "delay", 2,
                                                                    "onupdate", "myUpdateFunction",
                                                                    "easetype", iTween.EaseType.linear,
                                                                    "looptype", "pingpong"
                                                                    ));
       

    }
	
}
