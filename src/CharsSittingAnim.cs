/*
 * Loops the attached Animator's "Sit" integer forever: 0 for 8 seconds, then 1 for 15, each method
 * scheduling the other by Invoke; static flags mirror which phase is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharsSittingAnim : MonoBehaviour {

    public static CharsSittingAnim Instance;

    public static bool sitting;
    public static bool waving;
    
    private Animator _self;
    // Use this for initialization
    void Start () {
        Instance = this;
        _self = GetComponent<Animator>();
        SimpleSitCall();
    }
	
    public void SimpleSitCall()
    {
        sitting = true;
        waving = false;
        GetComponent<Animator>().SetInteger("Sit", 0);
        // Calling either method from outside adds a second pending cycle.
        Invoke("EnjoyCall", 8);
    }
    
    public void EnjoyCall()
    {
        sitting = false;
        waving = true;
        GetComponent<Animator>().SetInteger("Sit", 1);
        Invoke("SimpleSitCall", 15);
    }
    
}
