/*
 * Drives a guard that patrols its points in a loop, chases the player at speed 13 once isAggro is
 * set, and when close plays Attack, then reloads the active scene one second later. GotoNextPoint
 * picks the destination from isAggro and waitingForPath. Update calls GotoNextPoint when a path is
 * ready and picks the Idle, Patrol, Aggro or Attack animation from isAggro and the remaining
 * distance. It also toggles the collider on child 1 and the Rigidbody on child 3. While
 * isPossessed is true, Update does none of this.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class StationaryGuardScript : MonoBehaviour {
    public Transform[] points;
    private NavMeshAgent agent;
    public bool isAggro;
    public GameObject player;
    public Animator anim;
    public bool isPossessed;
    public float startingAngle;
    public bool isScaredOfFire;
    private int destPoint = 0;
    public bool waitingForPath = false;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        agent.autoBraking = false;
        GotoNextPoint();
        isAggro = false;
        isScaredOfFire = false;
        anim = GetComponent<Animator>();
        anim.Play("Idle");
        isPossessed = false;
    }

    void GotoNextPoint()
    {
        // An empty points array blocks chasing as well as patrolling, because this return comes
        // before the aggro branch.
        if (points.Length == 0)
            return;
        if (!isAggro && !waitingForPath)
        {
            agent.destination = points[destPoint].position;
            // The index wraps, so with three points the order is 0, 1, 2, 0.
            destPoint = (destPoint + 1) % points.Length;
        }
        else if (isAggro && !waitingForPath)
        {
            agent.destination = player.transform.position;
            agent.speed = 13;
        }
    }

    IEnumerator Wait(float waitTime)
    {
        // While this wait runs, GotoNextPoint sets no new destination.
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
            if (!agent.pathPending && agent.remainingDistance < 0.5f && !isAggro)
                GotoNextPoint();
            else if (!agent.pathPending && isAggro)
            {
                // While aggro, the destination is refreshed on every frame without a pending path,
                // so the guard follows the moving player.
                GotoNextPoint();                

            }
            if (!agent.pathPending && agent.remainingDistance < 3.0f && isAggro)
            {
                // Attack starts only from the Aggro state, so the reload coroutine is not started
                // again on each following frame.
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Aggro") && agent.destination != this.transform.position)
                {
                    anim.Play("Attack");
                    StartCoroutine(WaitDie(1.0f));                   
                }
            }
            if (isAggro && agent.remainingDistance > 1)
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                    anim.Play("Aggro");
            // A remaining distance of exactly 1 matches neither branch, leaving the animation and
            // child components unchanged.
            if (!isAggro && agent.remainingDistance < 1)
            {
                anim.Play("Idle");
                transform.GetChild(1).GetComponent<Collider>().enabled = false;
                transform.GetChild(3).GetComponent<Rigidbody>().isKinematic = false;
            }
            else if (!isAggro && agent.remainingDistance > 1)
            {
                anim.Play("Patrol");
                transform.GetChild(1).GetComponent<Collider>().enabled = true;
                transform.GetChild(3).GetComponent<Rigidbody>().isKinematic = true;
            }
        }
    }
}
