// Stand-in for TouchScript's gestures: each receives the touches that hit its object's collider.
using System;
using System.Collections.Generic;
using TouchScript.Hit;
using UnityEngine;

namespace TouchScript.Gestures
{
    public abstract class Gesture : MonoBehaviour
    {
        public enum GestureState { Possible, Began, Changed, Ended, Cancelled, Failed, Recognized }

        protected readonly List<TouchPoint> activeTouches = new List<TouchPoint>();
        protected Camera hitCamera;

        public GestureState State { get; protected set; }

        internal void Begin(TouchPoint touch)
        {
            activeTouches.Add(touch);
            touch.gestures.Add(this);
            hitCamera = touch.camera;
            touchBegan(touch);
        }

        internal void Moved(TouchPoint touch) { touchMoved(touch); }

        internal void Ended(TouchPoint touch)
        {
            activeTouches.Remove(touch);
            touchEnded(touch);
        }

        internal void Cancelled(TouchPoint touch)
        {
            activeTouches.Remove(touch);
            State = GestureState.Cancelled;
            touchCancelled(touch);
        }

        protected virtual void touchBegan(TouchPoint touch) { }
        protected virtual void touchMoved(TouchPoint touch) { }
        protected virtual void touchEnded(TouchPoint touch) { }
        protected virtual void touchCancelled(TouchPoint touch) { }

        /// <summary>Stops the gesture; its touches are cancelled too if asked, and given back to
        /// their sources to begin again if returnTouches.</summary>
        public void Cancel(bool cancelTouches, bool returnTouches)
        {
            State = GestureState.Cancelled;
            var touches = activeTouches.ToArray();
            activeTouches.Clear();
            foreach (var touch in touches)
            {
                touch.gestures.Remove(this);
                if (cancelTouches) TouchManager.CancelTouch(touch, returnTouches);
            }
        }

        /// <summary>Whether a touch at this screen position hits this gesture's object, and where.</summary>
        public bool GetTargetHitResult(Vector2 position, out TouchHit hit)
        {
            return TouchManager.Hit(hitCamera, position, out hit) && hit.Transform == transform;
        }

        protected Vector3 World(Vector2 screen) { return hitCamera.ScreenToWorldPoint(screen); }
    }

    /// <summary>Tapped after NumberOfTapsRequired presses released on the object, each within half
    /// a second of the one before.</summary>
    public class TapGesture : Gesture
    {
        [SerializeField]
        int numberOfTapsRequired = 1;
        int taps;
        float lastTap = float.MinValue;

        public event EventHandler<EventArgs> Tapped = (sender, e) => { };

        public int NumberOfTapsRequired { get { return numberOfTapsRequired; } set { numberOfTapsRequired = value; } }

        protected override void touchEnded(TouchPoint touch)
        {
            TouchHit hit;
            if (!GetTargetHitResult(touch.Position, out hit))
            {
                taps = 0;
                return;
            }
            // The tap window is fixed at 0.5 s and distance is never checked; TouchScript's
            // TapGesture has configurable TimeLimit and DistanceLimit.
            if (Time.time - lastTap > 0.5f) taps = 0;
            lastTap = Time.time;
            if (++taps < numberOfTapsRequired) return;
            taps = 0;
            State = GestureState.Recognized;
            Tapped(this, EventArgs.Empty);
        }
    }

    public class PressGesture : Gesture
    {
        public event EventHandler<EventArgs> Pressed = (sender, e) => { };

        protected override void touchBegan(TouchPoint touch)
        {
            State = GestureState.Recognized;
            Pressed(this, EventArgs.Empty);
        }
    }

    public class MetaGestureEventArgs : EventArgs
    {
        public MetaGestureEventArgs(TouchPoint touch) { Touch = touch; }
        public TouchPoint Touch { get; private set; }
    }

    public class MetaGesture : Gesture
    {
        public event EventHandler<MetaGestureEventArgs> TouchBegan = (sender, e) => { };
        public event EventHandler<MetaGestureEventArgs> TouchMoved = (sender, e) => { };
        public event EventHandler<MetaGestureEventArgs> TouchEnded = (sender, e) => { };
        public event EventHandler<MetaGestureEventArgs> TouchCancelled = (sender, e) => { };

        protected override void touchBegan(TouchPoint touch) { TouchBegan(this, new MetaGestureEventArgs(touch)); }
        protected override void touchMoved(TouchPoint touch) { TouchMoved(this, new MetaGestureEventArgs(touch)); }
        protected override void touchEnded(TouchPoint touch) { TouchEnded(this, new MetaGestureEventArgs(touch)); }
        protected override void touchCancelled(TouchPoint touch) { TouchCancelled(this, new MetaGestureEventArgs(touch)); }
    }

    /// <summary>Moves its object with the pointer; Began, then Changed, while dragged.</summary>
    public class TransformGesture : Gesture
    {
        protected override void touchBegan(TouchPoint touch) { State = GestureState.Possible; }

        /// <summary>
        /// Only moves the object in x and y; TouchScript's TransformGesture also rotates and scales
        /// with two touches.
        /// </summary>
        protected override void touchMoved(TouchPoint touch)
        {
            var delta = World(touch.Position) - World(touch.PreviousPosition);
            transform.position += new Vector3(delta.x, delta.y, 0);
            State = State == GestureState.Began || State == GestureState.Changed ? GestureState.Changed : GestureState.Began;
        }

        protected override void touchEnded(TouchPoint touch)
        {
            if (activeTouches.Count == 0) State = GestureState.Ended;
        }
    }

    /// <summary>Turns around its object's position: DeltaRotation is the pointer's turn, in
    /// degrees, since the last move.</summary>
    public class PinnedTransformGesture : Gesture
    {
        public event EventHandler<EventArgs> Transformed = (sender, e) => { };

        public float DeltaRotation { get; private set; }
        public Vector3 RotationAxis { get { return Vector3.forward; } }

        protected override void touchMoved(TouchPoint touch)
        {
            Vector2 center = hitCamera.WorldToScreenPoint(transform.position);
            Vector2 from = touch.PreviousPosition - center, to = touch.Position - center;
            var angle = (Mathf.Atan2(to.y, to.x) - Mathf.Atan2(from.y, from.x)) * Mathf.Rad2Deg;
            DeltaRotation = angle > 180 ? angle - 360 : angle <= -180 ? angle + 360 : angle;
            State = State == GestureState.Began || State == GestureState.Changed ? GestureState.Changed : GestureState.Began;
            Transformed(this, EventArgs.Empty);
        }
    }
}
