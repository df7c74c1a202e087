using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that each scene would hold in Unity, with their public fields set
/// as the inspector would. The level runs along +z in lanes of x, bodies stand at y 0.5 with
/// their eyes at y 1, and what a body looks at stands at eye height.
/// </summary>
public static class Scenes
{
    public static void Hook()
    {
        // Unhooking first means a second Hook does not build every scene twice.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
    }

    static void Build(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "FinalMenu")
        {
            Menu menu = new GameObject("Menu").AddComponent<Menu>();
            menu.yourButton = new GameObject("Start").AddComponent<Button>();
            menu.endGame = new GameObject("Quit").AddComponent<Button>();
        }
        else if (scene.name == "EndScreen" || scene.name == "EndScene")
        {
            new GameObject("EndMenu").AddComponent<EndMenu>().yourButton = new GameObject("Continue").AddComponent<Button>();
        }
        else if (scene.name == "GameScene")
        {
            BuildLevel();
        }
    }

    static void BuildLevel()
    {
        // A huge static sphere whose top is y 0: bodies standing on it touch it.
        GameObject ground = Make("Ground", new Vector3(0, -10000, 0));
        ground.isStatic = true;
        AddCollider(ground, 10000, false);

        // The player starts at checkpoint 0; the others lie behind, 4 apart.
        GameObject player = Body("Player", "Player", 0, 0);
        FPSController controller = player.AddComponent<FPSController>();
        controller.checkpoints = new Transform[6];
        for (int i = 0; i < 6; i++)
            controller.checkpoints[i] = AddCollider(Make("checkpoint" + i, At(0, i == 0 ? 0 : -1 - 4 * i)), 1, true).transform;
        GameObject eye = Make("Camera", new Vector3(0, 0.5f, 0), player.transform, "MainCamera");
        eye.AddComponent<Camera>();
        eye.AddComponent<MouseLook>();

        Make("canvasIntro", At(0, 0));
        Make("cameraIntro", At(0, 0)).AddComponent<Camera>();
        Make("intro", At(0, 0)).AddComponent<introdestroy>();

        // The rat stands straight ahead of the player.
        Body("Rat", "Rat", 0, 5);

        GameObject rope = AddCollider(Make("Rope", At(10, 5)), 1.5f, true).gameObject;
        rope.AddComponent<MeshRenderer>();
        RatRopeScript ropeScript = rope.AddComponent<RatRopeScript>();
        ropeScript.sewerDoor = Make("SewerGate", new Vector3(10, 0, 10));
        ropeScript.smooth = 10;
        AddCollider(Make("Sewer", new Vector3(10, 1, 8), null, "Sewer"), 0.3f, false);

        GameObject torch = AddCollider(Make("Torch", At(20, 5)), 1.5f, true).gameObject;
        torch.AddComponent<MeshRenderer>();
        RatTorchScript torchScript = torch.AddComponent<RatTorchScript>();
        AddCollider(Make("TorchHead", new Vector3(20, 1, 8), null, "Torch"), 0.3f, false);
        torchScript.fireThing = Make("Fire", new Vector3(20, 1, 8));
        torchScript.fireThing.SetActive(false);
        torchScript.evacPoint = Make("evacPoint", At(20, 40)).transform;
        StationaryGuardScript[] guards = new StationaryGuardScript[4];
        for (int i = 0; i < 4; i++)
            guards[i] = Sentry("guard" + (i + 1), "guardT" + (i + 1), 16 + 2.5f * i, 20, player);
        torchScript.guard1 = guards[0].gameObject;
        torchScript.guard2 = guards[1].gameObject;
        torchScript.guard3 = guards[2].gameObject;
        torchScript.guard4 = guards[3].gameObject;
        torchScript.guardT1 = guards[0].points[0];
        torchScript.guardT2 = guards[1].points[0];
        torchScript.guardT3 = guards[2].points[0];
        torchScript.guardT4 = guards[3].points[0];

        GuardPatrol patrol = Guard("patrolGuard", -10, 20).AddComponent<GuardPatrol>();
        patrol.player = player;
        patrol.points = new[] { Make("waypoint1", At(-12, 20)).transform, Make("waypoint2", At(-8, 20)).transform, Make("waypoint3", At(-10, 24)).transform };

        // The ending lane: cage 1, the turret guard, then cage 2, along x -20.
        Door("cage_door1Pivot", -20, 12);
        EndTrigger1 end1 = AddCollider(Make("EndTrigger1", At(-20, 16)), 1.5f, true).gameObject.AddComponent<EndTrigger1>();
        end1.guard9 = Sentry("stationaryGuard9", "post9", -24, 8, player).gameObject;
        end1.guard10 = Sentry("stationaryGuard10", "post10", -28, 8, player).gameObject;
        Sentry("turretGuard", "turretPost", -20, 24, player);
        Door("cage_door2Pivot", -20, 28);
        AddCollider(Make("EndTrigger2", At(-20, 32)), 1.5f, true).gameObject.AddComponent<EndTrigger2>();

        GameObject solus = Make("Solus", At(-30, 40));
        solus.AddComponent<NavMeshAgent>();
        solus.AddComponent<Animator>();
        solus.AddComponent<SolusRun>().player = player;
    }

    static Vector3 At(float x, float z)
    {
        return new Vector3(x, 0.5f, z);
    }

    static GameObject Make(string name, Vector3 localPosition, Transform parent = null, string tag = "Untagged")
    {
        GameObject made = new GameObject(name);
        made.tag = tag;
        made.transform.SetParent(parent, false);
        made.transform.localPosition = localPosition;
        return made;
    }

    static Collider AddCollider(GameObject owner, float radius, bool isTrigger)
    {
        Collider collider = owner.AddComponent<Collider>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return collider;
    }

    // A body standing on the ground, as the player, the rat and each guard are.
    static GameObject Body(string name, string tag, float x, float z)
    {
        GameObject body = Make(name, At(x, z), null, tag);
        AddCollider(body, 0.6f, false);
        body.AddComponent<Rigidbody>();
        body.AddComponent<JumpScript>();
        return body;
    }

    // The guard scripts index its children: 0 its sight, 1 a collider switched off while it idles,
    // 2 a collider that stays on, 3 a Rigidbody. Tagged Human, any of them can be looked at.
    static GameObject Guard(string name, float x, float z)
    {
        GameObject guard = Body(name, "Human", x, z);
        guard.AddComponent<NavMeshAgent>();
        guard.AddComponent<Animator>();
        Vector3 centre = new Vector3(0, 0, 0);
        AddCollider(Make("ConeCollider", centre, guard.transform, "Human"), 2.5f, true);
        AddCollider(Make(name + "Body", centre, guard.transform, "Human"), 0.6f, false);
        AddCollider(Make(name + "Capsule", centre, guard.transform, "Human"), 0.6f, false);
        Make(name + "Ragdoll", centre, guard.transform).AddComponent<Rigidbody>();
        return guard;
    }

    // A stationary guard whose single patrol point is its post.
    static StationaryGuardScript Sentry(string name, string postName, float x, float z, GameObject player)
    {
        StationaryGuardScript sentry = Guard(name, x, z).AddComponent<StationaryGuardScript>();
        sentry.player = player;
        sentry.points = new[] { Make(postName, At(x, z)).transform };
        return sentry;
    }

    // The pivot turns itself; its Door child sits on the hinge, so it stays in view as it turns.
    static void Door(string name, float x, float z)
    {
        GameObject pivot = AddCollider(Make(name, At(x, z)), 1.5f, true).gameObject;
        OpenDoorScript door = pivot.AddComponent<OpenDoorScript>();
        door.doorPivot = pivot;
        door.openAngle = 90;
        door.closeAngle = 0;
        door.smooth = 5;
        AddCollider(Make("Door", new Vector3(0, 0.5f, 0), pivot.transform, "Door"), 0.3f, false);
    }
}
