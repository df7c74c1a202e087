/*
 * Drives the game's scenes headlessly with one xUnit fact per behaviour. Each test first calls
 * Load, which clears the state the engine keeps across loads, then feeds keys and axes into the
 * static Input and advances Engine.Frame in fixed 0.02 s steps through Run. Find, Place, Click and
 * Playing read or move scene objects between runs, and AssertCatchesThePlayer holds the capture
 * sequence shared by both guard tests. Because PlayerPrefs, Input and FPSController fields are
 * static, a test is only isolated if Load runs before it reads anything.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, through the scenes that example/ builds: load, give input, run frames of 1/50 s.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Runs one frame after loading, so the new scene has been stepped once before the test
    /// inspects it.
    /// </summary>
    static void Load(string scene)
    {
        // The engine keeps these across loads, as Unity does.
        PlayerPrefs.DeleteKey("Checkpoint");
        Input.axes.Clear();
        FPSController.powerTimer = 0;
        Scenes.Hook();
        SceneManager.LoadScene(scene);
        Run(1);
    }

    /// <summary>
    /// Keys are added to Input.keysDown once, before the loop. Frames convert to time at 50 per
    /// second, so Run(50) covers 1 s and Run(33 * 50) covers 33 s.
    /// </summary>
    static void Run(int frames, params KeyCode[] keys)
    {
        Input.keysDown.UnionWith(keys);
        for (int i = 0; i < frames; i++)
            Engine.Frame(0.02f);
    }

    static GameObject Find(string name) => GameObject.Find(name);

    static string Scene() => SceneManager.GetActiveScene().name;

    static void Click(string button)
    {
        // Invokes the button's listeners directly, then steps one frame so a requested scene
        // change shows in the next assertion.
        Find(button).GetComponent<Button>().onClick.Invoke();
        Run(1);
    }

    /// <summary>
    /// Every placement uses a fixed height of 0.5; only x and z vary.
    /// </summary>
    static void Place(string body, float x, float z) => Find(body).transform.position = new Vector3(x, 0.5f, z);

    /// <summary>
    /// Checks only Animator layer 0.
    /// </summary>
    static bool Playing(GameObject guard, string state) => guard.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    // The player steps into the guard's cone: chased, attacked within 3 units, and a second later
    // the level reloads with the player at the saved checkpoint.
    static void AssertCatchesThePlayer(string guardName)
    {
        // Saved as 2 so that after the reload the player is expected at checkpoint2.
        PlayerPrefs.SetInt("Checkpoint", 2);
        GameObject guard = Find(guardName);
        // This puts the player 2.5 units in front of the guard on z, inside the 3-unit attack
        // range.
        Vector3 spot = guard.transform.position + new Vector3(0, 0, -2.5f);
        Find("Player").transform.position = spot;
        // 10 frames is 0.2 s. By then the guard must be attacking and must not have moved.
        Run(10);
        Assert.True(Playing(guard, "Attack"));
        Assert.True(guard.transform.position == spot);
        // At 0.9 s the guard is still the same object, so the level has not reloaded yet.
        Run(35);
        Assert.Same(guard, Find(guardName));
        // At 1.2 s Find returns a different instance, which is how the reload is detected.
        Run(15);
        Assert.NotSame(guard, Find(guardName));
        Assert.True(Find("Player").transform.position == Find("checkpoint2").transform.position);
    }

    [Fact]
    public void MainMenuStartsTheGameAndQuitEndsIt()
    {
        Load("FinalMenu");
        Click("Start");
        Assert.Equal("GameScene", Scene());
        Load("FinalMenu");
        Click("Quit");
        Assert.Equal("EndScene", Scene());
    }

    [Fact]
    public void EndMenuClearsTheCheckpointAndGoesBackToTheMenu()
    {
        Load("EndScreen");
        PlayerPrefs.SetInt("Checkpoint", 3);
        Click("Continue");
        Assert.False(PlayerPrefs.HasKey("Checkpoint"));
        Assert.Equal("FinalMenu", Scene());
    }

    [Fact]
    public void IntroIsGoneAfter34Seconds()
    {
        Load("GameScene");
        // Checking at 33 s and again at 35 s brackets the 34 s mark.
        Run(33 * 50);
        Assert.NotNull(Find("canvasIntro"));
        Assert.NotNull(Find("cameraIntro"));
        Run(2 * 50);
        Assert.Null(Find("canvasIntro"));
        Assert.Null(Find("cameraIntro"));
    }

    [Fact]
    public void AxesWalkTheBodyAndSpaceJumpsOnlyFromTheGround()
    {
        Load("GameScene");
        Rigidbody player = Find("Player").GetComponent<Rigidbody>();
        Input.axes["Horizontal"] = 1;
        Input.axes["Vertical"] = -1;
        Run(10);
        // Unity's Vector3 == allows a tiny tolerance, so this is an exact position check in
        // practice.
        Assert.True(player.transform.position == new Vector3(1, 0.5f, -1));
        Run(1, KeyCode.Space);
        Assert.True(player.velocity.y > 0);
        player.velocity = new Vector3();
        // The body is lifted to y = 5 with zero velocity, so Space on the following frames must
        // not add upward speed while it is off the ground.
        player.transform.position = new Vector3(0, 5, 0);
        Run(1);
        Run(1, KeyCode.Space);
        Assert.Equal(0, player.velocity.y);
    }

    [Fact]
    public void MouseTurnsTheBodyAndPitchesTheCameraNoFurtherThanStraightUp()
    {
        Load("GameScene");
        Input.axes["Mouse X"] = 1;
        Run(5);
        Assert.True(Find("Player").transform.forward.x > 0.1f);
        Input.axes.Clear();
        // 10 per frame for 20 frames would pitch well past vertical, so the camera's forward.y
        // must stop at 1 (compared to 3 decimals).
        Input.axes["Mouse Y"] = 10;
        Run(20);
        Assert.Equal(1, Find("Camera").transform.forward.y, 3);
    }

    [Fact]
    public void PossessionMovesControlAndStopsAGuardUntilThePowerRunsOut()
    {
        Load("GameScene");
        GameObject rat = Find("Rat");
        // E with the player at its start switches control to the rat and reparents the main camera
        // to it.
        Run(1, KeyCode.E);
        Assert.Same(rat, FPSController.currentGameObject);
        Assert.Same(rat.transform, Camera.main.transform.parent);
        Input.axes["Vertical"] = 1;
        Run(10);
        Assert.True(rat.transform.position == new Vector3(0, 0.5f, 6));
        Input.axes.Clear();

        GameObject guard = Find("guard1");
        // Moving the rat next to guard1 lets the next E hand control from the rat to that guard.
        Place("Rat", 16, 15);
        Run(1, KeyCode.E);
        Assert.Same(guard, FPSController.currentGameObject);
        Assert.True(guard.GetComponent<StationaryGuardScript>().isPossessed);
        Assert.False(guard.GetComponent<NavMeshAgent>().enabled);

        // 0.5 s of power ends within the 30 frames (0.6 s) that follow, so control, the camera and
        // the NavMeshAgent go back.
        FPSController.powerTimer = 0.5f;
        Run(30);
        Assert.Same(Find("Player"), FPSController.currentGameObject);
        Assert.Same(Find("Player").transform, Camera.main.transform.parent);
        Assert.False(guard.GetComponent<StationaryGuardScript>().isPossessed);
        Assert.True(guard.GetComponent<NavMeshAgent>().enabled);
    }

    [Fact]
    public void FInsideTheTriggerLookingAtTheDoorOpensAndClosesItForThePlayerOnly()
    {
        Load("GameScene");
        OpenDoorScript door = Find("cage_door1Pivot").GetComponent<OpenDoorScript>();
        Place("Player", -20, 11);
        // Both presses run for 50 frames (1 s), long enough for the pivot to swing about a quarter
        // turn between facing +z and +x.
        Run(50, KeyCode.F);
        Assert.True(door.isOpen);
        Assert.True(door.doorPivot.transform.forward.x > 0.99f);
        Run(50, KeyCode.F);
        Assert.False(door.isOpen);
        Assert.True(door.doorPivot.transform.forward.z > 0.99f);

        // The rat does not count as being in the trigger.
        Place("Player", 0, 0);
        // E at the origin possesses the rat before it is moved into the door trigger.
        Run(1, KeyCode.E);
        Place("Rat", -20, 11);
        Run(1, KeyCode.F);
        Assert.False(door.isOpen);
    }

    [Fact]
    public void OnlyTheRatPullsTheRopeAndTheGateRisesPast30()
    {
        Load("GameScene");
        RatRopeScript rope = Find("Rope").GetComponent<RatRopeScript>();
        Transform gate = Find("SewerGate").transform;
        // The rat has left the rope's trigger on; the player at the rope still cannot pull it.
        Run(1, KeyCode.E);
        Place("Rat", 11, 5);
        // 0.01 s runs out on the first of the two frames, returning control to the player while
        // the rat stays at the rope.
        FPSController.powerTimer = 0.01f;
        Run(2);
        Place("Player", 10, 5);
        Run(1, KeyCode.F);
        Assert.False(rope.isOpen);

        Place("Player", 0, 0);
        Place("Rat", 0, 5);
        Run(1, KeyCode.E);
        Place("Rat", 10, 5);
        Run(1, KeyCode.F);
        Assert.False(rope.GetComponent<MeshRenderer>().enabled);
        // After 4 s the gate must be above 30, and the 10 further frames show it has stopped
        // rising.
        Run(200);
        float top = gate.position.y;
        Assert.True(top > 30);
        Run(10);
        Assert.Equal(top, gate.position.y);
    }

    [Fact]
    public void LitTorchSendsTheFourGuardsToTheEvacPoint()
    {
        Load("GameScene");
        Run(1, KeyCode.E);
        // The rat is moved to the torch, and F lights it, which creates Fire.
        Place("Rat", 20, 5);
        Run(1, KeyCode.F);
        Vector3 evac = Find("evacPoint").transform.position;
        Assert.NotNull(Find("Fire"));
        // 7 s is allowed for all four guards and their guardT objects to reach the evac point.
        Run(350);
        for (int i = 1; i <= 4; i++)
        {
            Assert.True(Find("guard" + i).GetComponent<StationaryGuardScript>().isScaredOfFire);
            Assert.True(Find("guardT" + i).transform.position == evac);
            Assert.True(Find("guard" + i).transform.position == evac);
        }

        PlayerPrefs.SetInt("Checkpoint", 5);
        // Loaded without Load, so the Checkpoint of 5 survives and the scene starts with the torch
        // already lit.
        SceneManager.LoadScene("GameScene");
        Run(2);
        Assert.NotNull(Find("Fire"));
        Assert.False(Find("Torch").GetComponent<MeshRenderer>().enabled);
        // Lit once on reload: the task's few seconds run out instead of starting again each frame.
        Run(210);
        Assert.True(FPSController.powerTimer <= 0);
    }

    [Fact]
    public void PatrolGuardWalksItsWaypointsInTurnAndCatchesThePlayer()
    {
        Load("GameScene");
        GameObject guard = Find("patrolGuard");
        Transform[] points = guard.GetComponent<GuardPatrol>().points;
        NavMeshAgent agent = guard.GetComponent<NavMeshAgent>();
        List<int> visited = new List<int>();
        // Over 5 s, the index of a waypoint is recorded each time it is the agent's destination
        // and the guard is within 0.5 of it. Consecutive repeats are dropped, so the first four
        // arrivals show the order and the wrap back to 0.
        for (int frame = 0; frame < 250; frame++)
        {
            Run(1);
            int at = System.Array.FindIndex(points, p => p.position == agent.destination && Vector3.Distance(guard.transform.position, agent.destination) < 0.5f);
            if (at >= 0 && (visited.Count == 0 || visited.Last() != at))
                visited.Add(at);
        }
        Assert.Equal(new[] { 0, 1, 2, 0 }, visited.Take(4));
        AssertCatchesThePlayer("patrolGuard");
    }

    [Fact]
    public void StationaryGuardIdlesAtItsPostAndCatchesThePlayer()
    {
        Load("GameScene");
        GameObject guard = Find("guard1");
        Vector3 post = guard.transform.position;
        // After 1 s the guard must still stand at its post, playing Idle.
        Run(50);
        Assert.True(guard.transform.position == post);
        Assert.True(Playing(guard, "Idle"));
        AssertCatchesThePlayer("guard1");
    }

    [Fact]
    public void EnteringACheckpointSavesItButGoingBackDoesNot()
    {
        Load("GameScene");
        Input.axes["Vertical"] = -1;
        // Walking backwards for 2 s reaches checkpoint 2. Walking forwards for 2 s must leave the
        // saved value at 2.
        Run(100);
        Assert.Equal(2, PlayerPrefs.GetInt("Checkpoint"));
        Input.axes["Vertical"] = 1;
        Run(100);
        Assert.Equal(2, PlayerPrefs.GetInt("Checkpoint"));
        Assert.Equal(2, FPSController.checkpoint);
    }

    [Fact]
    public void GuardsShutInBothCagesEndTheGame()
    {
        Load("GameScene");
        OpenDoorScript door = Find("cage_door1Pivot").GetComponent<OpenDoorScript>();
        Place("Player", -24, 0);
        Run(1, KeyCode.E);
        // The door is set open so the guard can be placed inside the cage. Step1 must stay false
        // until the door is shut again.
        door.isOpen = true;
        Place("stationaryGuard9", -20, 16);
        Run(1);
        Assert.False(EndTrigger1.step1);
        door.isOpen = false;
        Run(1);
        Assert.True(EndTrigger1.step1);

        // The second E must land on turretGuard, which is then moved into the second cage.
        Run(1, KeyCode.E);
        Assert.Same(Find("turretGuard"), FPSController.currentGameObject);
        Place("turretGuard", -20, 32);
        Transform solus = Find("Solus").transform;
        // The starting distance from Solus to the player, taken before the ending sequence starts.
        float away = Vector3.Distance(solus.position, Find("Player").transform.position);
        Run(1);
        Assert.True(EndTrigger2.step2);
        // After 2.8 s the scene is still GameScene and Solus has closed at least 10 units on the
        // player. By 3.1 s the EndScreen has loaded.
        Run(140);
        Assert.Equal("GameScene", Scene());
        Assert.True(Vector3.Distance(solus.position, Find("Player").transform.position) < away - 10);
        Run(15);
        Assert.Equal("EndScreen", Scene());
    }
}
