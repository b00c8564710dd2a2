// Stand-in for the Unity engine: sprites, renderers, particles, audio, camera, canvas, colliders and ray casts (plain re-implementation for running the game's scripts without Unity).

namespace UnityEngine
{
    /// <summary>An image asset; here a blank placeholder that only has a name.</summary>
    public class Sprite : Object
    {
        public Sprite() { }
    }

    public class SpriteRenderer : Component
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }
    }

    /// <summary>Text shown in the 3D world.</summary>
    public class TextMesh : Component
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get => m_Text;
            set => m_Text = value;
        }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private bool m_EmissionEnabled = true;

        /// <summary>The emission settings; the module refers back to this system, so changes made on a copy stick.</summary>
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get => system.m_EmissionEnabled;
                set => system.m_EmissionEnabled = value;
            }
        }
    }

    /// <summary>A sound player: no sound is made; plays are recorded.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] private float m_Volume = 1f;

        public float volume
        {
            get => m_Volume;
            set => m_Volume = Mathf.Clamp01(value);
        }

        public bool isPlaying { get; private set; }

        /// <summary>Starts (or restarts) the sound.</summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first camera on an active object in the scene, or null when there is none.</summary>
        public static Camera main => (Camera)Object.FindObjectOfType(typeof(Camera));

        /// <summary>A ray straight into the screen: screen x,y are world x,y, starting in front of everything.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(new Vector3(pos.x, pos.y, -1000f), new Vector3(0f, 0f, 1f));
        }
    }

    public class Canvas : Behaviour
    {
        /// <summary>The camera the canvas is drawn for; none means screen space.</summary>
        public Camera worldCamera { get; set; }
    }

    /// <summary>A stand-in for a physics collider: a circle of this radius around the object's x,y.</summary>
    public class Collider : Component
    {
        public float radius = 1f;
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the nearest (smallest z) collider on an active object whose x,y lie within its radius
        /// of the ray's origin x,y.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            Collider nearest = null;
            float nearestZ = 0f;
            foreach (Collider collider in Host.ActiveComponents<Collider>())
            {
                Vector3 position = collider.transform.position;
                float dx = position.x - ray.origin.x;
                float dy = position.y - ray.origin.y;
                if (dx * dx + dy * dy > collider.radius * collider.radius)
                {
                    continue;
                }
                if (nearest == null || position.z < nearestZ)
                {
                    nearest = collider;
                    nearestZ = position.z;
                }
            }
            if (nearest == null)
            {
                return false;
            }
            hitInfo.transform = nearest.transform;
            hitInfo.point = new Vector3(ray.origin.x, ray.origin.y, nearestZ);
            hitInfo.distance = nearestZ - ray.origin.z;
            return true;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point relative to the rectangle's position (x,y); always succeeds.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 position = rect.position;
            localPoint = new Vector2(screenPoint.x - position.x, screenPoint.y - position.y);
            return true;
        }
    }
}
