/*
 * Keeps a barrier up at a pickup zone until both bus markers are inside the trigger, then starts
 * boarding and opens the barrier. On levels 2, 4 and 6 the bus must stay for CompPeriod seconds
 * while a fill bar shows progress. On other levels it parks on the first step with both markers
 * inside. Once the time is met or the level fails, ParkCheck switches this component off and hides
 * the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkAtPickUp : MonoBehaviour
{
    public GameObject Barrigate;
    public GameObject parkingSetup;
    public Image Bar;
    float IntervalPeriod;
    /// <summary>
    /// Seconds the bus must stay on timed levels. With 10, a 5-second stay fills the bar to 0.5.
    /// </summary>
    float CompPeriod = 10;
    bool CanPark;
    Rigidbody myBus;

    public void Start()
    {
        parkingSetup = GameObject.FindGameObjectWithTag("Bar");
        // Takes the second Image found under the Bar object, counting the object itself, as the
        // fill image.
        Bar = parkingSetup.GetComponentsInChildren<Image>()[1];
        parkingSetup.SetActive(false);
        myBus = GameObject.FindGameObjectWithTag("Vehicle").GetComponent<Rigidbody>();
        Barrigate.SetActive(true);
    }

    bool BusFront = false;
    bool BusBack = false;

    void OnTriggerStay(Collider other)
    {
            if (other.gameObject.name == "BusBack(Clone)")
            {
                BusBack = true;
                Debug.Log("BusBack");
            }
            if (other.gameObject.name == "BusFront(Clone)")
            {
                BusFront = true;
                Debug.Log("BusFront");
            }
            if (BusFront == true && BusBack == true)
            {
                CanPark = true;
                if (GameManager.PresentLevel == 2 || GameManager.PresentLevel == 4 || GameManager.PresentLevel == 6)
                {
                    // Time builds up only while both ends are inside. Leaving keeps the total
                    // instead of resetting it. Stay comes once for each marker every step, so
                    // only the front's call counts the step.
                    if (other.gameObject.name == "BusFront(Clone)")
                        IntervalPeriod = IntervalPeriod + Time.deltaTime;
                    parkingSetup.SetActive(true);
                    Bar.fillAmount = IntervalPeriod / CompPeriod;
                    if (IntervalPeriod >= CompPeriod && !StaticVariables.Is_LevelFailed)
                    {
                        ParkCheck();
                        // This runs after ParkCheck, so it overrides the false that ParkCheck sets
                        // and leaves the bus frozen.
                        myBus.isKinematic = true;
                    }
                }
                else { ParkCheck(); myBus.isKinematic = true; }
            }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "BusFront(Clone)")
        {
            BusFront = false;
            Debug.Log("busFront Exit" + IntervalPeriod);
        }
        if (other.gameObject.name == "BusBack(Clone)")
        {
            BusBack = false;
            Debug.Log("busBack Exit" + IntervalPeriod);
        }
        if (BusBack == true && BusFront == true)
        {

            // Only reached when some other collider leaves while both markers are still inside. It
            // takes one frame's time off the total.
            IntervalPeriod = IntervalPeriod - Time.deltaTime;
        }
    }

    public void ParkCheck()
    {
        if (CanPark)
        {
            BusResponse.Instance.Call_PassengersToClimb();
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            gameObject.GetComponent<BoxCollider>().enabled = false;
            Barrigate.SetActive(false);
            myBus.isKinematic = false;
        }
        // On untimed levels IntervalPeriod stays at zero, so this runs only once the level has
        // failed. The collider disabled above already stops further triggers.
        if (IntervalPeriod >= CompPeriod || StaticVariables.Is_LevelFailed)
        {
            gameObject.GetComponent<ParkAtPickUp>().enabled = false;
            parkingSetup.SetActive(false);
        }
    }
}
