/*
 * Sets the first of two end conditions: the static step1 flag turns true once stationaryGuard9 or
 * stationaryGuard10 is inside this trigger while the first cage door is closed. EndTrigger2 reads
 * step1 every frame before it will accept its own step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndTrigger1 : MonoBehaviour
{
    public GameObject guard9;
    public GameObject guard10;

    public static bool step1;

    private OpenDoorScript door1;
    // Start is called before the first frame update
    void Start()
    {
        // Start resets step1, since a static field would otherwise keep its value across scene
        // loads.
        step1 = false;
        // If no object has this name, Find returns null and this line throws.
        door1 = GameObject.Find("cage_door1Pivot").GetComponent<OpenDoorScript>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        // Colliders named ConeCollider are skipped even when their parent is one of the guards.
        if (other.transform.parent != null && other.name != "ConeCollider")
        {
            if (other.transform.parent.name == "stationaryGuard9" || other.transform.parent.name == "stationaryGuard10")
            {
                if (!door1.isOpen && !step1)
                {
                    print("step 1 done");
                    step1 = true;
                }
            }
        }
    }

    /// <summary>
    /// Repeats the enter check every physics step, so the step still completes if the door closes
    /// while a guard is already inside.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.transform.parent != null && other.name != "ConeCollider")
        {
            if (other.transform.parent.name == "stationaryGuard9" || other.transform.parent.name == "stationaryGuard10")
            {
                if (!door1.isOpen && !step1)
                {
                    print("step 1 done");
                    step1 = true;
                }

            }
        }
    }
}
