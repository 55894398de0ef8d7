// A stand-in for the Unity engine: the navigation agent, the UI elements and the scene manager.
using UnityEngine;

namespace UnityEngine.AI
{
    /// <summary>
    /// There is no nav mesh: the frame loop walks the agent straight to its destination.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3 Target;
        internal bool HasDestination;
        public float speed = 3.5f;

        public Vector3 destination
        {
            get => Target;
            set
            {
                Target = value;
                HasDestination = true;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        Material Own;

        public Material material => Own ??= new Material();
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class Slider : Behaviour
    {
        public float value;
        public float maxValue = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The scene loads at the end of this frame.
        /// </summary>
        public static void LoadSceneAsync(string Name) => Engine.PendingScene = Name;

        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}
