/*
 * Moves a NavMeshAgent around the points array in a repeating loop while isAggro is false. While
 * isAggro is true, it chases the player at speed 13. Once within 3 units while the Aggro animation
 * is playing, it plays Attack and, one second later, reloads the active scene and calls the
 * player's GotoCheckpoint. Setting isPossessed to true stops all per-frame behaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class GuardPatrol : MonoBehaviour
{

    public Transform[] points;
    private NavMeshAgent agent;
    public bool isAggro;
    public GameObject player;
    public Animator anim;
    public bool isPossessed;

    private int destPoint = 0;

    /// <summary>
    /// While true, GotoNextPoint leaves the agent's destination unchanged.
    /// </summary>
    public bool waitingForPath = false;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();

        // Without braking, the agent keeps its speed as it reaches each waypoint instead of
        // slowing down.
        agent.autoBraking = false;

        GotoNextPoint();

        isAggro = false;

        anim = GetComponent<Animator>();

        anim.Play("Patrol");

        isPossessed = false;

    }

    void GotoNextPoint()
    {
        if (points.Length == 0)
            return;

        if (!isAggro && !waitingForPath)
        {
            agent.destination = points[destPoint].position;
            // The index wraps around, so with three points the order is 0, 1, 2, 0.
            destPoint = (destPoint + 1) % points.Length;
        }

        else if (isAggro && !waitingForPath)
        {
            agent.destination = player.transform.position;
            agent.speed = 13f;
        }
    }

    IEnumerator Wait(float waitTime)
    {
        waitingForPath = true;
        yield return new WaitForSeconds(waitTime);
        waitingForPath = false;
    }

    IEnumerator WaitDie(float waitTime)
    {

        yield return new WaitForSeconds(waitTime);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        player.GetComponent<FPSController>().GotoCheckpoint();
    }

    void Update()
    {
        if (!isPossessed)
        {
            // While patrolling, the next waypoint is set only on arrival. While aggro, the
            // destination is reset to the player's position every frame that no path is pending.
            if (!agent.pathPending && agent.remainingDistance < 0.5f && !isAggro)
                GotoNextPoint();

            else if (!agent.pathPending && isAggro)
            {
                GotoNextPoint();
            }

            // The attack starts only when the Aggro animation state is current.
            if (!agent.pathPending && agent.remainingDistance < 3f && isAggro)

                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Aggro"))
                {
                    anim.Play("Attack");
                    StartCoroutine(WaitDie(1f));
                }

            if (isAggro && agent.remainingDistance > 1f)

                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Patrol"))
                    
                    anim.Play("Aggro");

            // Patrol animation and physics follow the remaining distance: Idle turns off child 1's
            // collider and makes child 3's rigidbody non-kinematic, while Patrol turns the
            // collider back on and makes the rigidbody kinematic.
            if (!isAggro && agent.remainingDistance < 1f)
            {
                anim.Play("Idle");
                transform.GetChild(1).GetComponent<Collider>().enabled = false;
                transform.GetChild(3).GetComponent<Rigidbody>().isKinematic = false;
            }
            else if (!isAggro && agent.remainingDistance > 1f)
            {
                anim.Play("Patrol");
                transform.GetChild(1).GetComponent<Collider>().enabled = true;
                transform.GetChild(3).GetComponent<Rigidbody>().isKinematic = true;
            }
        }
    }
}
