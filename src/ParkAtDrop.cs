/*
 * Tracks, through enter and exit callbacks, whether both bus marker objects are inside this drop
 * trigger. Once both are inside, it checks again a second later before freezing the bus and
 * starting the passenger drop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkAtDrop : MonoBehaviour
{
    Rigidbody myBus;

    void Awake()
    {

    }

    public void Start()
    {

        // Takes the Rigidbody of the object tagged Vehicle, which ParkCheck later freezes.
        myBus = GameObject.FindGameObjectWithTag("Vehicle").GetComponent<Rigidbody>();
    }

    bool BusFront = false;
    bool BusBack = false;
    GameObject BarSliderBg;
    GameObject ProgressBar;

    void OnTriggerEnter(Collider other)
    {
        print("Parking Area.........." + other.gameObject.name);
                if (other.gameObject.name == "BusFront(Clone)")
                {
                    BusFront = true;
                    Debug.Log("BusFront");
                }
                if (other.gameObject.name == "BusBack(Clone)")
                {
                    BusBack = true;
                    Debug.Log("BusBack");
                }
                if (BusFront == true && BusBack == true)
                {
                    
                    // A check is queued one second out each time an entry leaves both flags set.
                    Invoke("ParkCheck", 1f);

                    Debug.Log("Yes.");
                }
     
    }
    void OnTriggerExit(Collider other)
    {
      
        if (other.gameObject.name == "BusBack(Clone)")
        {
            BusBack = false;
            Debug.Log("Back Exit");
        }
        if (other.gameObject.name == "BusFront(Clone)")
        {
            BusFront = false;
            Debug.Log("Back Exit");
        }
    }

    public void ParkCheck()
    {
       
        // Re-reads the flags, so a bus that left within that second is not parked. Destroying the
        // trigger stops it from parking the bus again.
        if (BusFront == true && BusBack == true)
        {
            
            myBus.isKinematic = true;
            Destroy(gameObject);
            BusResponse.Instance.Call_PassengersToDrop();
        }
    }
}
