// Stands in for Unity's built-in components: rendering, animation, audio, camera and 2D physics.
// The art and sound are absent: sprites are blank placeholders, clips count as one second long,
// and audio only logs what it would play.
namespace UnityEngine
{
    /// <summary>Every placeholder sprite is one unit square.</summary>
    public class Sprite : Object { }

    public class RuntimeAnimatorController : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipY { get; set; }

        /// <summary>
        /// Size comes from this object's own localScale alone, whereas Unity uses the sprite's size
        /// and the world scale.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                var s = transform.localScale;
                var size = sprite == null ? Vector3.zero : new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0f);
                return new Bounds(transform.position, size);
            }
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        float playedAt = Time.time;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public string stateName { get; private set; } = string.Empty;

        public void Play(string state)
        {
            stateName = state;
            playedAt = Time.time;
        }

        /// <summary>Clips are absent, so each counts as one second of scaled time since the last Play.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // Speed and layerIndex are ignored: two seconds after Play gives 2 at any speed, while
            // Unity's normalizedTime advances with speed and clip length.
            return new AnimatorStateInfo { normalizedTime = Time.time - playedAt };
        }

        internal override void OnCloned() { playedAt = Time.time; }
    }

    public class Animation : Behaviour
    {
        float playedAt = float.NegativeInfinity;

        public void Play() { playedAt = Time.time; }

        public bool isPlaying { get { return Time.time - playedAt < 1f; } }
    }

    public class ParticleSystem : Component
    {
        public void Emit(int count)
        {
            Debug.Log("Particles " + name + " emit " + count + " at " + transform.position);
        }
    }

    /// <summary>The device's sound: each play and stop logs one line with the clip's name.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, even for a clip that does not loop, whereas Unity
            // clears it when the clip ends.
            isPlaying = clip != null;
            Debug.Log("Audio " + name + " play " + (clip == null ? "none" : clip.name) + (loop ? " (loop)" : string.Empty) + " volume " + volume);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            Debug.Log("Audio " + name + " one shot " + (oneShot == null ? "none" : oneShot.name) + " volume " + volumeScale);
        }

        public void Stop()
        {
            if (isPlaying) Debug.Log("Audio " + name + " stop " + clip.name);
            isPlaying = false;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal Vector3 Center { get { return transform.position + (Vector3)offset; } }

        internal bool Overlaps(BoxCollider2D other)
        {
            var a = Center;
            var b = other.Center;
            return Mathf.Abs(a.x - b.x) < (size.x + other.size.x) / 2f && Mathf.Abs(a.y - b.y) < (size.y + other.size.y) / 2f;
        }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }

        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }
}
