/*
 * Counts down 34 seconds from Start, then destroys the objects named canvasIntro and cameraIntro.
 */
using UnityEngine;
using UnityEngine.UI;

public class introdestroy : MonoBehaviour
{
    float timer;

    void Start()
    {
        timer = 34f;
    }

    void Update()
    {
        if (timer >= 0)
        {
            timer -= Time.deltaTime;
        }

        if (timer <= 0)
        {
            Destroy(GameObject.Find("canvasIntro"));
            Destroy(GameObject.Find("cameraIntro"));
        }

    }
}
