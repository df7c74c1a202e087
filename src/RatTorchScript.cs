/*
 * Sets off a fire that scares four stationary guards. It fires either when the rat presses F in
 * this trigger while aiming at a Torch-tagged object, or automatically while
 * FPSController.checkpoint equals 5. Start caches each guard's StationaryGuardScript, so guard1 to
 * guard4 must each carry one. Both paths check and then set isOnFire before calling SetOnFire, so
 * the fire starts at most once. SetOnFire flags the guards, moves guardT1 to guardT4 to evacPoint,
 * sets powerTimer to 4 and activates fireThing.
 */
using UnityEngine;

public class RatTorchScript : MonoBehaviour {
    public bool inTorchTrigger;
    public bool isOnFire;
    public GameObject currentGameObject;
    public GameObject guard1;
    public GameObject guard2;
    public GameObject guard3;
    public GameObject guard4;
    public Transform guardT1;
    public Transform guardT2;
    public Transform guardT3;
    public Transform guardT4;
    public Transform evacPoint;
    private StationaryGuardScript statGuard1;
    private StationaryGuardScript statGuard2;
    private StationaryGuardScript statGuard3;
    private StationaryGuardScript statGuard4;
    public GameObject fireThing;

    // Use this for initialization
    void Start () {
        inTorchTrigger = false;
        statGuard1 = guard1.GetComponent<StationaryGuardScript>();
        statGuard2 = guard2.GetComponent<StationaryGuardScript>();
        statGuard3 = guard3.GetComponent<StationaryGuardScript>();
        statGuard4 = guard4.GetComponent<StationaryGuardScript>();
    }
	
	// Update is called once per frame
	void Update () {
        currentGameObject = FPSController.currentGameObject;
        // Testing isOnFire first keeps this branch from re-running SetOnFire on every later frame
        // while the checkpoint stays at 5.
        if (!isOnFire && FPSController.checkpoint == 5)
        {
            isOnFire = true;
            SetOnFire();
            // Hiding the torch mesh marks it as used, the same as the key-press path does.
            this.GetComponent<MeshRenderer>().enabled = false;
        }
        if (Input.GetKeyDown(KeyCode.F) && inTorchTrigger && currentGameObject.tag == "Rat")
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                print("ray cast");
                Transform objectHit = hit.transform;
                print(objectHit.tag);
                if (objectHit.tag == "Torch" && isOnFire == false)
                {
                    isOnFire = true;
                    SetOnFire();
                    this.GetComponent<MeshRenderer>().enabled = false;
                }
            }
        }
    }

    void SetOnFire()
    {
        statGuard1.isScaredOfFire = true;
        statGuard2.isScaredOfFire = true;
        statGuard3.isScaredOfFire = true;
        statGuard4.isScaredOfFire = true;
        // The moved transforms are the separate guardT fields, not guard1 to guard4, so they match
        // only if the same objects are assigned to both.
        guardT1.position = evacPoint.position;
        guardT2.position = evacPoint.position;
        guardT3.position = evacPoint.position;
        guardT4.position = evacPoint.position;
        FPSController.powerTimer = 4.0f;
        fireThing.SetActive(true);
        
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == FPSController.currentGameObject.tag && col.tag == "Rat")
        {
            inTorchTrigger = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == FPSController.currentGameObject.tag && col.tag == "Rat")
        {
            inTorchTrigger = false;
        }
    }

    /// <summary>
    /// Re-setting the flag each stay step keeps it true after the controlled character switches to
    /// the rat inside the trigger.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        if (col.tag == FPSController.currentGameObject.tag && col.tag == "Rat")
        {
            inTorchTrigger = true;
        }
    }
}
