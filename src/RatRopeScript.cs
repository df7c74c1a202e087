/*
 * Lets the rat character raise a sewer door once. Pressing F inside this trigger while pointing at
 * a Sewer-tagged object sets isOpen, hides this object's mesh and sets FPSController.powerTimer to
 * 4. From then on, Update lifts sewerDoor by smooth units per second while its y is at most 30;
 * isOpen is never cleared here.
 */
using UnityEngine;

public class RatRopeScript : MonoBehaviour {
    public GameObject sewerDoor;
    public float smooth;
    public bool inDoorTrigger;
    public bool isOpen;
    public GameObject currentGameObject;

    // Use this for initialization
    void Start () {
        inDoorTrigger = false;
    }
	
	// Update is called once per frame
	void Update () {
        currentGameObject = FPSController.currentGameObject;
        if (isOpen)
        {
            // The check runs before the move, so the last step can pass 30; e.g. y 29.9 plus a 0.2
            // step ends at 30.1.
            if (sewerDoor.transform.position.y <= 30)
                OpenDoor();
        }

        if (Input.GetKeyDown(KeyCode.F) && inDoorTrigger && currentGameObject.tag == "Rat")
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                print("ray cast");
                Transform objectHit = hit.transform;
                print(objectHit.tag);
                // Unlike the door script, the hit object need not be a child of this one.
                if (objectHit.tag == "Sewer" && isOpen == false)
                {

                    isOpen = true;
                    this.GetComponent<MeshRenderer>().enabled = false;
                    FPSController.powerTimer = 4.0f;
                }
            }
        }
	}

    void OpenDoor()
    {
        sewerDoor.transform.position += new Vector3(0, Time.deltaTime * smooth, 0);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == FPSController.currentGameObject.tag && col.tag == "Rat")
        {
            inDoorTrigger = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == FPSController.currentGameObject.tag && col.tag == "Rat")
        {
            inDoorTrigger = false;
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.tag == FPSController.currentGameObject.tag && col.tag == "Rat")
        {
            inDoorTrigger = true;
        }
    }
}
