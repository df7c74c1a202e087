/*
 * Keeps a NavMeshAgent still until both EndTrigger1.step1 and EndTrigger2.step2 are set. After
 * that, each frame sends it toward the player's current position at speed 5 and switches the
 * Animator from Idle to Escape.
 */
using UnityEngine;
using UnityEngine.AI;


public class SolusRun : MonoBehaviour
{
    public Transform[] points;
    private NavMeshAgent agent;
    public GameObject player;
    public Animator anim;
    private int destPoint = 0;
    public bool waitingForPath = false;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        agent.autoBraking = false;
        GotoNextPoint();
        anim = GetComponent<Animator>();
        anim.Play("Idle");
        // GotoNextPoint in Start sets speed 5 because waitingForPath is false, so speed is zeroed
        // afterwards to hold the agent until the end triggers fire.
        agent.speed = 0;
    }

    void GotoNextPoint()
    {        
        if (!waitingForPath)
        {
            agent.destination = player.transform.position;
            agent.speed = 5;
        }  
        
    }


    void Update()
    {

        if (EndTrigger1.step1 && EndTrigger2.step2)
        {
            GotoNextPoint();
        }

        // Escape is played only from Idle, so it is not restarted on every frame while it is
        // playing.
        if (EndTrigger1.step1 && EndTrigger2.step2)
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            anim.Play("Escape");
        }
    }
}
