// Stand-in for the Unity engine (not Unity itself): built-in components and assets as plain state.
// Nothing is drawn or heard; rigidbodies only integrate velocity, and contacts come from the host.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object { }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public enum ParticleSystemStopAction
    {
        None,
        Destroy
    }

    /// <summary>
    /// Plays for duration seconds of scaled time unless it loops. radius, length and width say how
    /// far its particles reach; the host's contact pass reads them while collision is enabled.
    /// </summary>
    public class ParticleSystem : Component
    {
        public bool loop;
        public float duration = 1f;
        public bool playOnAwake;
        public ParticleSystemStopAction stopAction;
        public float radius;
        public float length;
        public float width;
        internal bool collisionEnabled;
        float elapsed;

        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;

        public CollisionModule collision => new CollisionModule(this);

        public struct CollisionModule
        {
            readonly ParticleSystem system;
            internal CollisionModule(ParticleSystem system) => this.system = system;

            public bool enabled
            {
                get => system.collisionEnabled;
                set => system.collisionEnabled = value;
            }
        }

        public void Play()
        {
            isPlaying = true;
            elapsed = 0;
        }

        public void Stop() => isPlaying = false;

        internal void tick(float dt)
        {
            if (!isPlaying) return;
            elapsed += dt;
            if (loop || elapsed < duration) return;
            isPlaying = false;
            if (stopAction == ParticleSystemStopAction.Destroy) Destroy(gameObject);
        }
    }

    /// <summary>
    /// Plays for its clip's length in unscaled time.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; }
        public float time { get; private set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            time = 0;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        /// <summary>
        /// Time advances by dt alone, so pitch has no effect here, unlike Unity, where pitch
        /// changes playback speed.
        /// </summary>
        internal void tick(float dt)
        {
            if (!isPlaying) return;
            time += dt;
            if (time >= clip.length) Stop();
        }
    }

    /// <summary>
    /// An orthographic camera: orthographicSize is half the view height in world units.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// Fixed at 1600 by 1000 unless set, unlike Unity, where the pixel size comes from the
        /// screen or render target.
        /// </summary>
        public int pixelWidth = 1600;
        public int pixelHeight = 1000;

        public static Camera main
        {
            get
            {
                foreach (GameObject o in Engine.sceneObjects)
                {
                    if (o.CompareTag("MainCamera") && o.activeInHierarchy)
                    {
                        Camera c = o.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float aspect = (float)pixelWidth / pixelHeight;
            Vector3 centre = transform.position;
            return new Vector3(
                centre.x + (position.x / pixelWidth - 0.5f) * 2f * orthographicSize * aspect,
                centre.y + (position.y / pixelHeight - 0.5f) * 2f * orthographicSize,
                centre.z + position.z);
        }
    }

    public class Canvas : Behaviour
    {
        /// <summary>
        /// An empty body: this stub updates no layout, unlike Unity, which recalculates the layout
        /// of every canvas on this call.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; } = Vector3.zero;
    }

    public class Collision
    {
        public Collision(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    /// <summary>
    /// Forces are kept until the next physics step, which turns them into velocity and moves the
    /// body; drag slows it as in Unity. No gravity and no collision response.
    /// </summary>
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public bool isKinematic;
        Vector3 force;
        Vector3 impulse;

        public Vector3 velocity { get; set; }
        /// <summary>
        /// Only stored: integrate never rotates the body, unlike Unity, which turns it by its
        /// angular velocity each physics step.
        /// </summary>
        public Vector3 angularVelocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode.Force) this.force += force / mass;
            else impulse += force / mass;
        }

        /// <summary>
        /// Gravity is never applied here, unlike a Unity rigidbody, which falls under gravity by
        /// default.
        /// </summary>
        internal void integrate(float dt)
        {
            if (isKinematic) return;
            velocity += force * dt + impulse;
            velocity *= 1f / (1f + drag * dt);
            force = impulse = Vector3.zero;
            transform.position += velocity * dt;
        }
    }
}
