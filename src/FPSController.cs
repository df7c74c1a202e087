using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The player's controller, on the player's own body. It walks and jumps whichever body is
/// controlled, passes control to a rat or a guard with E, and keeps the checkpoint the player
/// comes back to.
/// </summary>
public class FPSController : MonoBehaviour
{
    public static GameObject currentGameObject;
    public static bool isGrounded;
    public static float powerTimer;
    public static int checkpoint;

    public float speed = 5.0f;
    public float jumpSpeed = 5.0f;
    // Index 0 is where the level starts.
    public Transform[] checkpoints;

    void Start()
    {
        // A loaded scene puts the player back at the last saved checkpoint.
        currentGameObject = gameObject;
        checkpoint = PlayerPrefs.GetInt("Checkpoint");
        GotoCheckpoint();
    }

    void Update()
    {
        float x = Input.GetAxis("Horizontal") * speed * Time.deltaTime;
        float z = Input.GetAxis("Vertical") * speed * Time.deltaTime;
        currentGameObject.transform.Translate(x, 0, z);

        if (Input.GetKeyDown(KeyCode.Space) && isGrounded)
            currentGameObject.GetComponent<Rigidbody>().velocity = Vector3.up * jumpSpeed;

        if (Input.GetKeyDown(KeyCode.E))
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                string hitTag = hit.transform.tag;
                if (hitTag == "Rat" || hitTag == "Human" || hitTag == "Player")
                    Possess(hit.transform.root.gameObject);
            }
        }

        // A task done by a possessed body gives it a few seconds more, then control comes home.
        if (powerTimer > 0)
        {
            powerTimer -= Time.deltaTime;
            if (powerTimer <= 0)
                Possess(gameObject);
        }
    }

    public void GotoCheckpoint()
    {
        transform.position = checkpoints[checkpoint].position;
    }

    void Possess(GameObject body)
    {
        SetPossessed(currentGameObject, false);
        SetPossessed(body, true);
        currentGameObject = body;
        // The camera keeps its eye height on the new body, and mouse look turns that body.
        Camera.main.transform.SetParent(body.transform, false);
        MouseLook.character = body;
    }

    // A guard under control stops its own AI; one that is left takes it up again.
    static void SetPossessed(GameObject body, bool possessed)
    {
        GuardPatrol patrol = body.GetComponent<GuardPatrol>();
        StationaryGuardScript guard = body.GetComponent<StationaryGuardScript>();
        NavMeshAgent agent = body.GetComponent<NavMeshAgent>();
        if (patrol != null)
            patrol.isPossessed = possessed;
        if (guard != null)
            guard.isPossessed = possessed;
        if (agent != null)
            agent.enabled = !possessed;
    }

    void OnTriggerEnter(Collider other)
    {
        // A guard sees through its trigger child named ConeCollider.
        if (other.name == "ConeCollider")
        {
            GuardPatrol patrol = other.transform.parent.GetComponent<GuardPatrol>();
            StationaryGuardScript guard = other.transform.parent.GetComponent<StationaryGuardScript>();
            if (patrol != null)
                patrol.isAggro = true;
            if (guard != null)
                guard.isAggro = true;
        }

        // Only a checkpoint further on is saved.
        int reached = System.Array.IndexOf(checkpoints, other.transform);
        if (reached > checkpoint)
        {
            checkpoint = reached;
            PlayerPrefs.SetInt("Checkpoint", checkpoint);
        }
    }
}
