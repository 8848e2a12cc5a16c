// Stand-in for the Unity engine: cameras, sprites, animators, sound, 2D physics and input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity components with plain fields: a camera on a fixed 1920x1080 screen, trigger
    /// overlap read from transforms when asked, and input read from key sets the host fills each
    /// frame.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        // The screen is 1920x1080 pixels and 2 x orthographicSize world units high.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float unit = orthographicSize / 540f;
            // The result's z is always 0, unlike Unity, which places the point p.z in front of the
            // camera.
            return new Vector3(c.x + (p.x - 960) * unit, c.y + (p.y - 540) * unit, 0);
        }

        internal Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float pixels = 540f / orthographicSize;
            return new Vector3(960 + (p.x - c.x) * pixels, 540 + (p.y - c.y) * pixels, 0);
        }
    }

    public class Canvas : Behaviour { }

    public class Renderer : Component
    {
        internal bool m_enabled = true;
        public bool enabled { get => m_enabled; set => m_enabled = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    // A picture known by its name only: there is no art here.
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object { }

    // No sound device here: playing does nothing.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] internal readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        internal List<(float time, string method)> events = new List<(float, string)>();
        [NonSerialized] internal float played;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => parameters[name] = true;

        // An animation event: method is sent to the object's scripts once the animator has run time seconds.
        public void AddEvent(float time, string method) => events.Add((time, method));
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// No gravity is ever applied to bodies in this stub, unlike Unity, whose bodies fall with
        /// a gravity scale of 1 by default.
        /// </summary>
        public Vector2 velocity;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force / mass : force * Time.deltaTime / mass;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal bool Live => !IsGone && enabled && gameObject.activeInHierarchy;
        internal Vector2 Center => transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, offset);
        internal Vector2 Scale => new Vector2(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
        internal abstract Vector2 HalfExtents { get; }
        internal float Radius => HalfExtents.x;

        public bool IsTouching(Collider2D other) => Live && other != null && other.Live && Physics2D.Overlaps(this, other);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 HalfExtents => new Vector2(size.x * Scale.x / 2, size.y * Scale.y / 2);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 HalfExtents { get { float r = radius * Math.Max(Scale.x, Scale.y); return new Vector2(r, r); } }
    }

    public static class Physics2D
    {
        internal static IEnumerable<Collider2D> All() => Object.FindObjectsOfType<Collider2D>().Where(c => c.Live);

        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D && b is CircleCollider2D) return Vector2.Distance(a.Center, b.Center) < a.Radius + b.Radius;
            if (a is CircleCollider2D) (a, b) = (b, a);
            return b is CircleCollider2D ? CircleHitsBox(b.Center, b.Radius, a.Center, a.HalfExtents)
                : BoxesOverlap(a.Center, a.HalfExtents, b.Center, b.HalfExtents);
        }

        static bool BoxesOverlap(Vector2 c1, Vector2 h1, Vector2 c2, Vector2 h2) =>
            Math.Abs(c1.x - c2.x) < h1.x + h2.x && Math.Abs(c1.y - c2.y) < h1.y + h2.y;

        static bool CircleHitsBox(Vector2 c, float r, Vector2 box, Vector2 half)
        {
            var nearest = new Vector2(Mathf.Clamp(c.x, box.x - half.x, box.x + half.x), Mathf.Clamp(c.y, box.y - half.y, box.y + half.y));
            return Vector2.Distance(c, nearest) < r;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            All().Where(c => c is CircleCollider2D ? Vector2.Distance(point, c.Center) < radius + c.Radius
                : CircleHitsBox(point, radius, c.Center, c.HalfExtents)).ToArray();

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle) =>
            All().Where(c => c is CircleCollider2D ? CircleHitsBox(c.Center, c.Radius, point, size / 2)
                : BoxesOverlap(point, size / 2, c.Center, c.HalfExtents)).ToArray();

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask) =>
            OverlapBoxAll(point, size, angle).FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0);

        // Colliders are read from their transforms whenever they are asked, so there is nothing to sync.
        public static void SyncTransforms() { }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static bool mouseDown;
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static float GetAxis(string axis) => GetAxisRaw(axis);

        /// <summary>
        /// Any axis name other than Horizontal reads the vertical keys here, unlike Unity, which
        /// throws for an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axis)
        {
            bool plus = axis == "Horizontal" ? GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) : GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow);
            bool minus = axis == "Horizontal" ? GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) : GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow);
            return (plus ? 1 : 0) - (minus ? 1 : 0);
        }
    }
}
