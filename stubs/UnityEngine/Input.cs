// Stand-in for the Unity engine's input, screen, camera and 2D physics: the pointer and keys that
// the host sets for the next frame, pointer hits on colliders, and trigger contacts.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, Escape }

    public static class Input
    {
        static bool held, wasHeld;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        internal static bool released { get { return wasHeld && !held; } }

        /// <summary>Sets the pointer and held keys for the next frame.</summary>
        public static void Set(Vector3 pointer, bool pressed, params KeyCode[] heldKeys)
        {
            mousePosition = pointer;
            held = pressed;
            keys.Clear();
            keys.UnionWith(heldKeys);
        }

        /// <summary>
        /// Only the left button (0) is tracked here; Unity also reports the right (1) and middle
        /// (2) buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        internal static void EndFrame()
        {
            wasHeld = held;
            keys.Clear();
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    /// <summary>One world unit is one pixel; the screen's centre looks at the camera's position.</summary>
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 1f;

        /// <summary>The scene's first camera.</summary>
        public static Camera main
        {
            // Unity takes the first enabled camera tagged MainCamera; this takes the first camera
            // found, whatever its tag or state.
            get
            {
                foreach (var o in Player.objects)
                {
                    var c = o.GetComponent<Camera>();
                    if (c != null) return c;
                }
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// orthographicSize, rect and rotation are ignored and z passes through; with a 1280x720
        /// screen and the camera at the origin, (640, 360) maps to (0, 0).
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return new Vector3(p.x - Screen.width / 2f + transform.position.x, p.y - Screen.height / 2f + transform.position.y, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            return new Vector3(p.x + Screen.width / 2f - transform.position.x, p.y + Screen.height / 2f - transform.position.y, p.z);
        }
    }

    public struct RaycastHit
    {
        public Vector2 textureCoord { get; set; }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        /// <summary>The collider's box in the world, scaled with its object.</summary>
        public Rect bounds
        {
            // Rotation is left out, unlike Unity's bounds, which grow to hold a rotated collider.
            get
            {
                var s = transform.lossyScale;
                var size = Extent();
                var c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
                return new Rect(c.x - size.x * s.x / 2, c.y - size.y * s.y / 2, size.x * s.x, size.y * s.y);
            }
        }

        protected abstract Vector2 Extent();
        internal virtual bool OverlapPoint(Vector2 p) { return bounds.Contains(p); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        protected override Vector2 Extent() { return size; }
    }

    public class PolygonCollider2D : Collider2D
    {
        [SerializeField]
        List<Vector2[]> paths = new List<Vector2[]>();

        public int pathCount { get { return paths.Count; } }
        public Vector2[] GetPath(int index) { return (Vector2[])paths[index].Clone(); }

        public void SetPath(int index, Vector2[] points)
        {
            while (paths.Count <= index) paths.Add(new Vector2[0]);
            paths[index] = (Vector2[])points.Clone();
        }

        /// <summary>
        /// The box is centred on the local origin: points reaching (4, 2) give an 8 by 4 box,
        /// whereas Unity fits bounds to the polygon itself.
        /// </summary>
        protected override Vector2 Extent()
        {
            float w = 0, h = 0;
            foreach (var path in paths)
                foreach (var p in path) { w = Mathf.Max(w, 2 * Mathf.Abs(p.x)); h = Mathf.Max(h, 2 * Mathf.Abs(p.y)); }
            return new Vector2(w, h);
        }

        /// <summary>Point in polygon, by crossings, for each path around the object's position.</summary>
        internal override bool OverlapPoint(Vector2 p)
        {
            var s = transform.lossyScale;
            var local = p - (Vector2)transform.position;
            bool inside = false;
            foreach (var path in paths)
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    Vector2 a = new Vector2((path[i].x + offset.x) * s.x, (path[i].y + offset.y) * s.y);
                    Vector2 b = new Vector2((path[j].x + offset.x) * s.x, (path[j].y + offset.y) * s.y);
                    if ((a.y > local.y) != (b.y > local.y) && local.x < (b.x - a.x) * (local.y - a.y) / (b.y - a.y) + a.x)
                        inside = !inside;
                }
            return inside;
        }
    }

    public static class Physics2D
    {
        static readonly HashSet<KeyValuePair<Collider2D, Collider2D>> contacts = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

        static List<Collider2D> Live()
        {
            var all = new List<Collider2D>();
            foreach (var o in Player.objects)
                foreach (var c in o.GetComponents<Collider2D>())
                    if (c.isActiveAndEnabled) all.Add(c);
            return all;
        }

        /// <summary>Among the enabled colliders that hold the point, the nearest (lowest z);
        /// on a tie, the one made last.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            Collider2D best = null;
            foreach (var c in Live())
            {
                if (!c.OverlapPoint(point)) continue;
                if (best == null || c.transform.position.z < best.transform.position.z
                    || (c.transform.position.z == best.transform.position.z && c.order > best.order)) best = c;
            }
            return best;
        }

        internal static Collider2D OverlapScreenPoint(Vector2 screenPoint)
        {
            var camera = Camera.main;
            return camera == null ? null : OverlapPoint(camera.ScreenToWorldPoint(screenPoint));
        }

        /// <summary>When a trigger starts to overlap another collider, both objects hear of it.</summary>
        internal static void Triggers()
        {
            // Unlike Unity, no Rigidbody2D is needed, boxes stand in for shapes, and only
            // OnTriggerEnter2D is ever sent.
            var live = Live();
            var now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Overlaps(b.bounds))
                        now.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
                }
            foreach (var pair in now)
            {
                if (contacts.Contains(pair)) continue;
                Tell(pair.Key, pair.Value);
                Tell(pair.Value, pair.Key);
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Tell(Collider2D self, Collider2D other)
        {
            if (!self) return;
            foreach (var b in self.GetComponents<MonoBehaviour>()) Player.Call(b, "OnTriggerEnter2D", other);
        }
    }
}
