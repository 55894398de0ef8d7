// A stand-in for the Unity engine: colliders, rigidbodies and line casts over boxes; the frame loop moves the bodies.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>
        /// True when the segment crosses an active collider whose object's layer is in the mask.
        /// </summary>
        public static bool Linecast(Vector3 Start, Vector3 End, int LayerMask)
        {
            return Object.FindObjectsOfType<Collider>().Any(Hit => (LayerMask & 1 << Hit.gameObject.layer) != 0 && Hit.bounds.Crosses(Start, End));
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// The layer's index in Engine.Layers, -1 when absent.
        /// </summary>
        public static int NameToLayer(string Name) => System.Array.IndexOf(Engine.Layers, Name);
    }

    public class Collider : Component
    {
        public bool isTrigger;

        public Bounds bounds => new Bounds(transform.position, transform.localScale);
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        internal readonly HashSet<Collider> Touching = new HashSet<Collider>();
        public Vector3 velocity;
        public float mass = 1;

        public void AddForce(Vector3 Force, ForceMode Mode = ForceMode.Force)
        {
            velocity = velocity + Force * ((Mode == ForceMode.Impulse ? 1 : Time.deltaTime) / mass);
        }
    }
}
