// Stand-in for Unity's built-in components and assets (rendering, particles, 2D physics, audio, camera), written
// from this game's calls. They only hold their values for the host to print: nothing is drawn, simulated or heard.
// A particle system's duration (1 s) and start lifetime (0.5 s) are values chosen for this stand-in, not read from the
// game's prefabs; the explosions' destroy timing follows from them.
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Sprite _sprite;
        [SerializeField]
        private Color _color = Color.white;

        public Sprite sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>
        /// The sprite's size scaled by the object's combined scale, around its position.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                var size = _sprite == null ? Vector3.zero : _sprite.bounds.size;
                var s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }
    }

    public sealed class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect textureRect { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds { get; private set; }

        /// <summary>
        /// The pivot is given as a fraction of the rect; bounds are in world units.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
            var center = new Vector3(size.x * (0.5f - pivot.x), size.y * (0.5f - pivot.y), 0);
            return new Sprite { texture = texture, textureRect = rect, pixelsPerUnit = pixelsPerUnit, bounds = new Bounds(center, size), name = "Sprite" };
        }
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField]
        private bool _enableEmission = true;

        public bool isPlaying { get; private set; }

        public bool enableEmission
        {
            get { return _enableEmission; }
            set { _enableEmission = value; }
        }

        public float emissionRate { get; set; } = 10;
        public int maxParticles { get; set; } = 1000;
        public float duration { get { return 1f; } }
        public float startLifetime { get { return 0.5f; } }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }

        public void Stop(bool withChildren)
        {
            Stop();
            if (withChildren)
            {
                foreach (var child in gameObject.GetComponentsInChildren<ParticleSystem>(true))
                {
                    child.isPlaying = false;
                }
            }
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public sealed class CircleCollider2D : Collider2D
    {
    }

    public sealed class BoxCollider2D : Collider2D
    {
    }

    public sealed class PolygonCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collision2D(GameObject gameObject) { this.gameObject = gameObject; }

        public GameObject gameObject { get; private set; }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    /// <summary>
    /// An orthographic camera: orthographicSize is half the view's height in world units.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                return Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Camera>(false)).FirstOrDefault(c => c.enabled);
            }
        }

        private float PixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var d = position - transform.position;
            return new Vector3(d.x * PixelsPerUnit + Screen.width / 2f, d.y * PixelsPerUnit + Screen.height / 2f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) / PixelsPerUnit, c.y + (position.y - Screen.height / 2f) / PixelsPerUnit, c.z + position.z);
        }
    }
}
