// A stand-in for the Unity engine: scene objects, components and behaviours, with only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Anything in a scene; false once destroyed.
    /// </summary>
    public class Object
    {
        internal bool Destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object Obj) => !ReferenceEquals(Obj, null) && !Obj.Destroyed;

        /// <summary>
        /// A GameObject and its children leave the scene at once.
        /// </summary>
        public static void Destroy(Object Obj)
        {
            // Destruction takes effect at once here, unlike Unity, where Destroy waits until after
            // the current frame's update loop.
            if (Obj is GameObject Go)
            {
                Go.transform.SetParent(null);
                Go.DestroyTree();
            }
            else
            {
                Obj.Destroyed = true;
                (Obj as Component)?.gameObject.Components.Remove((Component)Obj);
            }
        }

        /// <summary>
        /// Keeps the root GameObject of this object across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object Obj)
        {
            // Any object is walked up to its root, unlike Unity, which accepts only a root
            // GameObject or a component on one and otherwise logs a warning.
            Transform Root = Obj is GameObject Go ? Go.transform : ((Component)Obj).transform;
            while (Root.parent)
            {
                Root = Root.parent;
            }
            Root.gameObject.Kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Components on active GameObjects, in the order they were created.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Results come in creation order in this stub, while Unity promises no order.
            return Engine.Components.Where(C => !C.Destroyed && C.gameObject.activeInHierarchy).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool Kept;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string Name)
        {
            name = Name;
            Engine.Objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool Value) => activeSelf = Value;

        public T AddComponent<T>() where T : Component, new()
        {
            T Added = new T { gameObject = this };
            Components.Add(Added);
            Engine.Components.Add(Added);
            return Added;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Itself first, then its children, active ones only.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default;
            }
            T Found = GetComponent<T>();
            foreach (Transform Child in transform.Children)
            {
                if (Found == null)
                {
                    Found = Child.gameObject.GetComponentInChildren<T>();
                }
            }
            return Found;
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string Tag) => Engine.Objects.FirstOrDefault(Go => Go.tag == Tag && Go.activeInHierarchy);

        internal void DestroyTree()
        {
            Destroyed = true;
            Engine.Objects.Remove(this);
            Components.ForEach(C => C.Destroyed = true);
            transform.Children.ForEach(Child => Child.gameObject.DestroyTree());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// A script; Awake, Start, Update and OnTriggerEnter are found by name and called by the frame loop.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;
        internal bool Started;

        /// <summary>
        /// Runs the routine at once up to its first yield; the frame loop resumes it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator Routine) => Engine.StartRoutine(this, Routine);
    }

    public class Coroutine
    {
        internal Behaviour Owner;
        internal IEnumerator Routine;
        internal float ResumeAt;
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float Seconds) => this.Seconds = Seconds;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get; private set; }

        /// <summary>
        /// Hangs this under Parent, keeping its local values.
        /// </summary>
        public void SetParent(Transform Parent)
        {
            // Local values stay as they are, unlike Unity's one-argument SetParent, which keeps
            // the world position and changes the local values instead.
            parent?.Children.Remove(this);
            parent = Parent;
            Parent?.Children.Add(this);
        }

        public Vector3 position
        {
            // Parent scale is left out here, unlike Unity, where the world position also scales by
            // each parent's scale.
            get => parent ? parent.position + parent.rotation * localPosition : localPosition;
            set => localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
        }

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformDirection(Vector3 Direction) => rotation * Direction;

        public void LookAt(Vector3 Target) => rotation = Quaternion.LookRotation(Target - position);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string Header)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string Tooltip)
        {
        }
    }
}
