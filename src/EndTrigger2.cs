/*
 * Sets the second end condition: after EndTrigger1 has set step1, turretGuardCapsule entering or
 * staying in this trigger sets the static step2 flag and loads EndScreen three seconds later.
 * step2 keeps the coroutine from starting more than once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndTrigger2 : MonoBehaviour
{
    public GameObject guard9;
    public GameObject guard10;
    private bool step1;
    private OpenDoorScript door2;
    public static bool step2;
    // Start is called before the first frame update
    void Start() {
        step1 = false;
        step2 = false;
        door2 = GameObject.Find("cage_door2Pivot").GetComponent<OpenDoorScript>();
    }

    // Update is called once per frame
    void Update()
    {
        // Copies the flag every frame, so a trigger check can see a value up to one frame old.
        step1 = EndTrigger1.step1;
    }

    IEnumerator Finish(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        SceneManager.LoadScene("EndScreen");
    }

    void OnTriggerEnter(Collider other) {
        if (other.name == "turretGuardCapsule" && step1 && !step2) {
            print("step 2 done");
            step2 = true;
            // WaitForSeconds counts scaled time, so the 3-second delay stretches or pauses with
            // Time.timeScale.
            StartCoroutine(Finish(3));
        }
    }

    void OnTriggerStay(Collider other) {
        if (other.name == "turretGuardCapsule" && step1 && !step2)
        {
            print("step 2 done");
            step2 = true;
            StartCoroutine(Finish(3));
        }
    }
}
