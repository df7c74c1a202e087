/*
 * Sets the static FPSController.isGrounded flag from collisions with static objects. It acts only
 * when this object's tag matches the tag of FPSController.currentGameObject.
 */
using UnityEngine;

public class JumpScript : MonoBehaviour
{
    void Start()
    {
        print(gameObject.tag);
    }

    void Update()
    {
    }

    void OnCollisionEnter(Collision col)
    {
        if (FPSController.currentGameObject.tag == tag)
        {
            print(tag);
            if (col.gameObject.isStatic)
            {
                print("is grounded");
                FPSController.isGrounded = true;
            }
        }
    }

    /// <summary>
    /// Sets the flag to true again on every physics step of contact, so a flag cleared by another
    /// exit is restored.
    /// </summary>
    void OnCollisionStay(Collision col)
    {
        if (FPSController.currentGameObject.tag == tag)
        {
            if (col.gameObject.isStatic)
            {
                FPSController.isGrounded = true;
            }
        }
    }
    void OnCollisionExit(Collision col)
    {
        if (FPSController.currentGameObject.tag == tag)
        {
            if (col.gameObject.isStatic)
                FPSController.isGrounded = false;
        }
    }
}
