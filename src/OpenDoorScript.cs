/*
 * Swings a door open or shut when the controlled character presses F inside this object's trigger
 * while the mouse points at a Door-tagged child of this object. The trigger callbacks set
 * inDoorTrigger only for a collider whose tag matches FPSController.currentGameObject and is
 * Player or Human. Update flips isOpen on a valid hit, and on every frame eases doorPivot's local
 * Y rotation toward openAngle or closeAngle.
 */
using UnityEngine;

public class OpenDoorScript : MonoBehaviour {
    public float openAngle;
    public GameObject doorPivot;
    public float smooth;
    public float closeAngle;
    private bool inDoorTrigger;
    public bool isOpen;

    // Use this for initialization
    void Start () {
        inDoorTrigger = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (isOpen)
        {
            OpenDoor();
        }
        else if (isOpen == false)
        {
            CloseDoor();
        }

        if (Input.GetKeyDown(KeyCode.F) && inDoorTrigger)
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                print("ray cast");
                Transform objectHit = hit.transform;
                print(objectHit.name);
                print(objectHit.tag);
                // The hit object must be a direct child of this object, so pressing F at a door
                // only toggles the script that owns the hit child.
                if (objectHit.tag == "Door" && isOpen == false && objectHit.transform.parent == this.transform)
                {
                    print("opening");
                    isOpen = true;
                }
                else if (objectHit.tag == "Door" && isOpen == true && objectHit.transform.parent == this.transform)
                {
                    isOpen = false;
                }
            }
        }
	}

    void OpenDoor()
    {
        Quaternion target = Quaternion.Euler(0, openAngle, 0);
        // Slerp moves a fraction deltaTime*smooth of the remaining angle each frame, so the door
        // slows as it nears the target; e.g. smooth 2 at 60 fps gives t≈0.033.
        doorPivot.transform.localRotation = Quaternion.Slerp(doorPivot.transform.localRotation, target, Time.deltaTime * smooth);
    }

    void CloseDoor()
    {
        Quaternion target = Quaternion.Euler(0, closeAngle, 0);
        doorPivot.transform.localRotation = Quaternion.Slerp(doorPivot.transform.localRotation, target, Time.deltaTime * smooth);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == FPSController.currentGameObject.tag && ((col.tag == "Player") || (col.tag == "Human")))
        {
            inDoorTrigger = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == FPSController.currentGameObject.tag && ((col.tag == "Player") || (col.tag == "Human")))
        {
            inDoorTrigger = false;
        }
    }

    /// <summary>
    /// Setting the flag again on every stay step restores it if the controlled character changes
    /// while it is already inside.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        if (col.tag == FPSController.currentGameObject.tag && ((col.tag == "Player") || (col.tag == "Human")))
        {
            inDoorTrigger = true;
        }
    }
}
