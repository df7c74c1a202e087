// Stand-in for the Unity engine: the player loop, input, saved settings, physics queries, navigation,
// scenes and UI buttons. Nothing is rendered, and there is no navigation mesh or physics response.
using System.Collections;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The player loop that Unity would run: the host calls Frame once a frame.
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            SceneManager.ApplyPendingLoad();
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                Send(behaviour, "Start", null);
            }
            StepPhysics();
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().ToList())
            {
                // An Update may have destroyed or switched off another object.
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, "Update", null);
            }
            foreach (NavMeshAgent agent in Active<NavMeshAgent>().Where(a => a.enabled))
                agent.Move(deltaTime);
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner.gameObject.destroyed)
                    routines.Remove(routine);
                else if ((routine.wait -= deltaTime) <= 0)
                    Advance(routine);
            }
            Input.keysDown.Clear();
        }

        internal static IEnumerable<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());

        internal static IEnumerable<Collider> Colliders() => Active<Collider>().Where(c => c.enabled);

        // Every object leaves when another scene loads.
        internal static void Clear()
        {
            foreach (GameObject gameObject in objects)
                gameObject.destroyed = true;
            objects.Clear();
            routines.Clear();
            touching.Clear();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            // As in Unity, the coroutine runs up to its first yield at once.
            Advance(routine);
        }

        static void Advance(Routine routine)
        {
            if (routine.body.MoveNext())
                routine.wait = (routine.body.Current as WaitForSeconds)?.seconds ?? 0;
            else
                routines.Remove(routine);
        }

        // Overlapping colliders under different roots touch; a pair is entered, stays, then exits.
        static void StepPhysics()
        {
            List<Collider> colliders = Colliders().ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (a.transform.root != b.transform.root && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                        now.Add((a, b));
                }
            }
            foreach ((Collider, Collider) pair in now)
                Contact(pair, touching.Contains(pair) ? "Stay" : "Enter");
            foreach ((Collider, Collider) pair in touching.Where(p => !now.Contains(p)))
                Contact(pair, "Exit");
            touching = now;
        }

        // Trigger messages when either is a trigger, else collision messages, to both objects.
        static void Contact((Collider a, Collider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            string method = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Message(pair.a.gameObject, method, trigger ? pair.b : new Collision { gameObject = pair.b.gameObject });
            Message(pair.b.gameObject, method, trigger ? pair.a : new Collision { gameObject = pair.a.gameObject });
        }

        static void Message(GameObject target, string method, object argument)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
                Send(behaviour, method, argument);
        }

        // Unity finds these methods by name, whatever their access.
        static void Send(MonoBehaviour behaviour, string method, object argument)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info?.Invoke(behaviour, argument == null ? null : new[] { argument });
        }
    }

    public enum KeyCode { E, F, Space }

    public static class Input
    {
        // The host holds an axis here, and presses a key here for one frame.
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    // Kept in memory: saved values last across scene loads while the program runs.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => ints[key] = value;
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static void DeleteKey(string key) => ints.Remove(key);
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        // The nearest collider on the ray; as in Unity, one that holds the ray's origin is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (Collider collider in Engine.Colliders())
            {
                Vector3 toCentre = collider.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float offAxis = Vector3.Dot(toCentre, toCentre) - along * along;
                float r = collider.radius;
                if (toCentre.magnitude <= r || along < 0 || offAxis > r * r)
                    continue;
                float distance = along - MathF.Sqrt(r * r - offAxis);
                if (distance < nearest)
                {
                    nearest = distance;
                    hitInfo.transform = collider.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }
}

namespace UnityEngine.AI
{
    // Paths are straight lines: there is no navigation mesh.
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
        public float speed = 3.5f;
        public bool autoBraking = true;
        public bool pathPending => false;
        public float remainingDistance => Vector3.Distance(transform.position, destination);

        // Straight toward the destination at speed, never past it.
        internal void Move(float deltaTime)
        {
            float step = speed * deltaTime;
            float left = remainingDistance;
            transform.position = step >= left ? destination : transform.position + (destination - transform.position) * (step / left);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene active;
        static string pending;

        // Where the host builds each scene's objects.
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // The load takes effect at the start of the next frame.
        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => active;

        internal static void ApplyPendingLoad()
        {
            if (pending == null)
                return;
            Engine.Clear();
            active = new Scene { name = pending };
            pending = null;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
