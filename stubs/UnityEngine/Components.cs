// Stand-in for the Unity engine's built-in components. Blank art is one unit square.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static Camera mainCamera;

        /// <summary>The first camera made that is still alive.</summary>
        public static Camera main
        {
            get { return mainCamera; }
        }

        private void Awake()
        {
            if (mainCamera == null)
            {
                mainCamera = this;
            }
        }
    }

    /// <summary>A blank renderer: a unit square scaled by its transform.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(System.Math.Abs(scale.x), System.Math.Abs(scale.y), 0f));
            }
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    /// <summary>No animation data is loaded, so playing a state changes nothing that can be seen.</summary>
    public class Animator : Behaviour
    {
        public void Play(string stateName)
        {
        }
    }
}
