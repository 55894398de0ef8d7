// A stand-in for the Unity engine: the host's side of it, the scene list and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.AI;

[assembly: InternalsVisibleTo("Example")]

namespace UnityEngine
{
    /// <summary>
    /// What the host holds: the scenes and layers of the build, and the frame loop.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Scene name to the action that builds it.
        /// </summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly string[] Layers = new string[32];
        public static bool QuitRequested;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        static readonly List<Coroutine> Routines = new List<Coroutine>();
        internal static string ActiveScene;
        internal static string PendingScene;

        /// <summary>
        /// Clears every object, kept ones too, and loads the scene.
        /// </summary>
        public static void Start(string Name)
        {
            Objects.ToList().ForEach(Object.Destroy);
            Input.Held.Clear();
            QuitRequested = false;
            PendingScene = Name;
            Load();
        }

        static void Load()
        {
            Objects.Where(Go => !Go.Kept && !Go.transform.parent).ToList().ForEach(Object.Destroy);
            Components.RemoveAll(C => C.Destroyed);
            ActiveScene = PendingScene;
            PendingScene = null;
            Scenes[ActiveScene]();
        }

        /// <summary>
        /// One frame with these keys held and this mouse move.
        /// </summary>
        public static void Step(IEnumerable<KeyCode> HeldKeys, float MouseX, float MouseY)
        {
            Input.HeldBefore = Input.Held;
            Input.Held = new HashSet<KeyCode>(HeldKeys);
            Input.MouseX = MouseX;
            Input.MouseY = MouseY;
            if (PendingScene != null)
            {
                Load();
            }
            MonoBehaviour[] Scripts = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour Script in Scripts.Where(S => !S.Awoken))
            {
                Script.Awoken = true;
                Call(Script, "Awake");
            }
            foreach (MonoBehaviour Script in Scripts.Where(S => !S.Started && S.enabled))
            {
                Script.Started = true;
                Call(Script, "Start");
            }
            MoveBodies();
            foreach (MonoBehaviour Script in Object.FindObjectsOfType<MonoBehaviour>().Where(S => S.Started))
            {
                if (Script.enabled)
                {
                    Call(Script, "Update");
                }
            }
            foreach (Coroutine Routine in Routines.ToList())
            {
                if (!Routine.Owner || !Routine.Owner.gameObject.activeInHierarchy || Time.time >= Routine.ResumeAt && !Advance(Routine))
                {
                    Routines.Remove(Routine);
                }
            }
            foreach (NavMeshAgent Agent in Object.FindObjectsOfType<NavMeshAgent>().Where(A => A.enabled && A.HasDestination))
            {
                Vector3 Way = Agent.destination - Agent.transform.position;
                float Reach = Agent.speed * Time.deltaTime;
                Agent.transform.position = Way.magnitude <= Reach ? Agent.destination : Agent.transform.position + Way.normalized * Reach;
            }
            Time.time += Time.deltaTime;
        }

        /// <summary>
        /// Calls the script's method of that name, private ones too, while it is still in the scene.
        /// </summary>
        static void Call(MonoBehaviour Script, string Name, params object[] Args)
        {
            if (Script && Script.gameObject.activeInHierarchy)
            {
                Script.GetType().GetMethod(Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(Script, Args);
            }
        }

        internal static Coroutine StartRoutine(Behaviour Owner, IEnumerator Routine)
        {
            Coroutine Started = new Coroutine { Owner = Owner, Routine = Routine };
            if (Advance(Started))
            {
                Routines.Add(Started);
            }
            return Started;
        }

        /// <summary>
        /// Runs the routine to its next yield; a WaitForSeconds resumes once its time has passed, anything else the next frame.
        /// </summary>
        static bool Advance(Coroutine Routine)
        {
            if (!Routine.Routine.MoveNext())
            {
                return false;
            }
            Routine.ResumeAt = Time.time + (Routine.Routine.Current is WaitForSeconds Wait ? Wait.Seconds : Time.deltaTime);
            return true;
        }

        /// <summary>
        /// Gravity, then velocity moves each body; it lands on what it was above, and enters the triggers it starts to overlap.
        /// </summary>
        static void MoveBodies()
        {
            foreach (Rigidbody Body in Object.FindObjectsOfType<Rigidbody>())
            {
                Body.velocity = Body.velocity + Physics.gravity * Time.deltaTime;
                float Before = Body.transform.position.y;
                Body.transform.position = Body.transform.position + Body.velocity * Time.deltaTime;
                Collider Own = Body.GetComponent<Collider>();
                if (!Own)
                {
                    continue;
                }
                foreach (Collider Other in Object.FindObjectsOfType<Collider>().Where(C => C != Own))
                {
                    Bounds Mine = Own.bounds;
                    Bounds Theirs = Other.bounds;
                    if (Other.isTrigger)
                    {
                        if (!Mine.Overlaps(Theirs))
                        {
                            Body.Touching.Remove(Other);
                        }
                        else if (Body.Touching.Add(Other))
                        {
                            Send(Body.gameObject, Other);
                            Send(Other.gameObject, Own);
                        }
                    }
                    else if (Before - Mine.extents.y >= Theirs.max.y - 1e-4f && Mine.min.y < Theirs.max.y && Mine.Overlaps(Theirs, true))
                    {
                        Body.transform.position = new Vector3(Mine.center.x, Theirs.max.y + Mine.extents.y, Mine.center.z);
                        Body.velocity = new Vector3(Body.velocity.x, Math.Max(Body.velocity.y, 0), Body.velocity.z);
                    }
                }
            }
        }

        static void Send(GameObject Target, Collider Other)
        {
            foreach (MonoBehaviour Script in Target.Components.OfType<MonoBehaviour>().ToList())
            {
                Call(Script, "OnTriggerEnter", Other);
            }
        }
    }
}
