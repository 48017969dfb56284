// Stand-in for TouchScript's touches: TouchPoint, Tags, TouchHit, input sources, layers and the
// touch proxy of its visualizer, with the manager that hit-tests each touch and hands it to the
// gestures of the object it hits.
using System.Collections.Generic;
using TouchScript.Behaviors.Visualizer;
using TouchScript.Gestures;
using TouchScript.Hit;
using TouchScript.InputSources;
using TouchScript.Layers;
using UnityEngine;

namespace TouchScript
{
    public class Tags
    {
        readonly List<string> tags;
        public Tags(params string[] tags) { this.tags = new List<string>(tags); }
    }

    public class TouchPoint
    {
        internal readonly List<Gesture> gestures = new List<Gesture>();
        internal Camera camera;

        internal TouchPoint(int id, Vector2 position, Tags tags, IInputSource source)
        {
            Id = id;
            Position = PreviousPosition = position;
            Tags = tags;
            InputSource = source;
        }

        public int Id { get; private set; }
        public Vector2 Position { get; internal set; }
        public Vector2 PreviousPosition { get; internal set; }
        public Tags Tags { get; private set; }
        public IInputSource InputSource { get; private set; }
        public TouchHit Hit { get; internal set; }
    }

    /// <summary>The pointer is one input source; an InputSource component is another.</summary>
    internal static class TouchManager
    {
        class Pointer : IInputSource
        {
            public void CancelTouch(TouchPoint touch, bool @return)
            {
                if (@return && touch == pointerTouch) pointerTouch = Begin(touch.Position, touch.Tags, this);
            }
        }

        static readonly Dictionary<int, TouchPoint> touches = new Dictionary<int, TouchPoint>();
        static readonly Pointer pointer = new Pointer();
        static TouchPoint pointerTouch;
        static int nextId;

        internal static void PointerDown(Vector2 position) { pointerTouch = Begin(position, new Tags(), pointer); }

        internal static void PointerMove(Vector2 position)
        {
            if (pointerTouch != null && pointerTouch.Position != position) Move(pointerTouch.Id, position);
        }

        internal static void PointerUp(Vector2 position)
        {
            if (pointerTouch == null) return;
            PointerMove(position);
            End(pointerTouch.Id);
            pointerTouch = null;
        }

        static IEnumerable<T> InScene<T>(bool includeInactive)
        {
            foreach (var o in Player.objects)
                foreach (var c in o.GetComponents<T>())
                    if (includeInactive || ((Behaviour)(object)c).isActiveAndEnabled) yield return c;
        }

        internal static TouchPoint Begin(Vector2 position, Tags tags, IInputSource source)
        {
            var touch = new TouchPoint(++nextId, position, tags, source);
            touches[touch.Id] = touch;
            foreach (var proxy in new List<TouchProxy>(InScene<TouchProxy>(true))) proxy.Show(touch);
            TouchHit hit;
            if (!HitTest(touch, position, out hit)) return touch;
            touch.Hit = hit;
            foreach (var g in hit.Transform.GetComponents<Gesture>())
                if (g.isActiveAndEnabled) g.Begin(touch);
            return touch;
        }

        /// <summary>In a scene with layers, each layer whose delegate lets it may take the touch;
        /// a scene without layers takes every touch.</summary>
        static bool HitTest(TouchPoint touch, Vector2 position, out TouchHit hit)
        {
            var layers = new List<TouchLayer>(InScene<TouchLayer>(false));
            hit = default(TouchHit);
            if (layers.Count == 0) return Hit(touch.camera = Camera.main, position, out hit);
            foreach (var layer in layers)
            {
                if (layer.Delegate != null && !layer.Delegate.ShouldReceiveTouch(layer, touch)) continue;
                if (Hit(layer.LayerCamera, position, out hit))
                {
                    touch.camera = layer.LayerCamera;
                    return true;
                }
            }
            return false;
        }

        internal static bool Hit(Camera camera, Vector2 position, out TouchHit hit)
        {
            hit = default(TouchHit);
            if (camera == null) return false;
            Vector2 world = camera.ScreenToWorldPoint(position);
            var collider = Physics2D.OverlapPoint(world);
            if (collider == null) return false;
            var b = collider.bounds;
            // Unity fills textureCoord with the UV on a MeshCollider's mesh; here it is the
            // point's fraction across the collider's bounds box, so (0, 0) is its lower-left
            // corner and (1, 1) its upper-right.
            hit = new TouchHit(collider.transform, new Vector2((world.x - b.x) / b.width, (world.y - b.y) / b.height));
            return true;
        }

        static void Each(int id, bool last, System.Action<Gesture, TouchPoint> action)
        {
            TouchPoint touch;
            if (!touches.TryGetValue(id, out touch)) return;
            if (last) touches.Remove(id);
            foreach (var g in touch.gestures.ToArray())
                if (g.isActiveAndEnabled) action(g, touch);
            if (last) touch.gestures.Clear();
        }

        internal static void Move(int id, Vector2 position)
        {
            TouchPoint touch;
            if (!touches.TryGetValue(id, out touch)) return;
            touch.PreviousPosition = touch.Position;
            touch.Position = position;
            Each(id, false, (g, t) => g.Moved(t));
        }

        internal static void End(int id) { Each(id, true, (g, t) => g.Ended(t)); }
        internal static void Cancel(int id) { Each(id, true, (g, t) => g.Cancelled(t)); }

        internal static void CancelTouch(TouchPoint touch, bool @return)
        {
            Cancel(touch.Id);
            touch.InputSource.CancelTouch(touch, @return);
        }
    }
}

namespace TouchScript.Hit
{
    public struct TouchHit
    {
        internal TouchHit(Transform target, Vector2 textureCoord)
        {
            Transform = target;
            RaycastHit = new RaycastHit { textureCoord = textureCoord };
        }

        public Transform Transform { get; private set; }
        /// <summary>textureCoord is where the touch hit the collider, 0..1 across each side.</summary>
        public RaycastHit RaycastHit { get; private set; }
    }
}

namespace TouchScript.InputSources
{
    public interface IInputSource
    {
        void CancelTouch(TouchPoint touch, bool @return);
    }

    /// <summary>Touches that a source begins, moves, ends or cancels reach the gestures like
    /// pointer touches.</summary>
    public abstract class InputSource : MonoBehaviour, IInputSource
    {
        public virtual void CancelTouch(TouchPoint touch, bool @return) { }

        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        protected virtual TouchPoint beginTouch(Vector2 position, Tags tags, bool canRedirect = true)
        {
            return TouchManager.Begin(position, tags, this);
        }

        protected virtual void moveTouch(int id, Vector2 position) { TouchManager.Move(id, position); }
        protected virtual void endTouch(int id) { TouchManager.End(id); }
        protected virtual void cancelTouch(int id) { TouchManager.Cancel(id); }
    }
}

namespace TouchScript.Layers
{
    public interface ILayerDelegate
    {
        bool ShouldReceiveTouch(TouchLayer layer, TouchPoint touch);
    }

    /// <summary>Before a layer takes a touch, its delegate may refuse it.</summary>
    public abstract class TouchLayer : MonoBehaviour
    {
        public ILayerDelegate Delegate { get; set; }
        internal virtual Camera LayerCamera { get { return Camera.main; } }
    }

    public class CameraLayer : TouchLayer
    {
        internal override Camera LayerCamera { get { return GetComponent<Camera>(); } }
    }
}

namespace TouchScript.Behaviors.Visualizer
{
    /// <summary>The visualizer's marker: it shows each new touch where it is, until hidden.</summary>
    public class TouchProxy : MonoBehaviour
    {
        internal void Show(TouchPoint touch)
        {
            gameObject.SetActive(true);
            updateOnce(touch);
        }

        public void Hide() { gameObject.SetActive(false); }

        protected virtual void updateOnce(TouchPoint touch)
        {
            transform.position = Camera.main.ScreenToWorldPoint(touch.Position);
        }
    }
}
