/*
 * Re-emits touches that land on this object as new touches of its own, placed in render-texture
 * pixel space using the raycast texture coordinate. A MetaGesture found in OnEnable supplies the
 * began, moved, ended and cancelled events. map links each incoming touch id to the id of the
 * touch this source created, and each handler looks up that pair. Touches that already come from
 * this source are ignored, so they are not redirected again.
 */
using System.Collections.Generic;
using TouchScript.Gestures;
using TouchScript.InputSources;
using UnityEngine;

namespace TouchScript.Examples.Cube
{
    /// <summary>
    /// Converts incoming touches to work through a <see cref="UnityEngine.RenderTexture"/>.
    /// </summary>
    public class RedirectInput : InputSource
    {
        /// <summary>
        /// Width of the render texture.
        /// </summary>
        public int Width = 512;
        /// <summary>
        /// Height of the render texture.
        /// </summary>
        public int Height = 512;
    
        // Original id against this input source ids
        private Dictionary<int, int> map = new Dictionary<int, int>();
        private MetaGesture gesture;

        /// <inheritdoc />
        public override void CancelTouch(TouchPoint touch, bool rebornTouch)
        {
            // Removes touch.Id as a key of map. If the touch is reborn, a new touch is begun at
            // the current hit point and mapped under that id; if the raycast misses, nothing is
            // mapped.
            base.CancelTouch(touch, rebornTouch);
            map.Remove(touch.Id);
            if (rebornTouch)
            {
                // A way to continue touch once it has been cancelled
                TouchScript.Hit.TouchHit hit;
                if (!gesture.GetTargetHitResult(touch.Position, out hit)) return;
                map.Add(touch.Id, beginTouch(processCoords(hit.RaycastHit.textureCoord), touch.Tags, true).Id);
            }
        }

        #region Private functions

        /// <inheritdoc />
        protected override void OnEnable()
        {
            base.OnEnable();
            gesture = GetComponent<MetaGesture>();
            if (gesture)
            {
                gesture.TouchBegan += touchBeganHandler;
                gesture.TouchMoved += touchMovedhandler;
                gesture.TouchCancelled += touchCancelledhandler;
                gesture.TouchEnded += touchEndedHandler;
            }
        }

        /// <inheritdoc />
        protected override void OnDisable()
        {
            base.OnDisable();
            if (gesture)
            {
                gesture.TouchBegan -= touchBeganHandler;
                gesture.TouchMoved -= touchMovedhandler;
                gesture.TouchCancelled -= touchCancelledhandler;
                gesture.TouchEnded -= touchEndedHandler;
            }
        }

        private Vector2 processCoords(Vector2 value)
        {
            // Texture coordinates run from 0 to 1, so with the 512x512 defaults the point (0.25,
            // 0.5) becomes (128, 256).
            return new Vector2(value.x*Width, value.y*Height);
        }

        private void touchBeganHandler(object sender, MetaGestureEventArgs metaGestureEventArgs)
        {
            TouchPoint touch = metaGestureEventArgs.Touch;
            // Skips touches this source created itself; otherwise each redirected touch would
            // start yet another one.
            if (touch.InputSource == this)
                return;

            // Dictionary.Add throws if this id is already mapped.
            map.Add(touch.Id, beginTouch(processCoords(touch.Hit.RaycastHit.textureCoord), touch.Tags, true).Id);
        }

        private void touchMovedhandler(object sender, MetaGestureEventArgs metaGestureEventArgs)
        {
            TouchPoint touch = metaGestureEventArgs.Touch;
            if (touch.InputSource == this) return;

            int index;
            TouchScript.Hit.TouchHit hit;
            // Touches with no mapping, such as ones that began before this component was enabled,
            // are ignored. A move that no longer hits the target is dropped rather than ending the
            // touch.
            if (!map.TryGetValue(touch.Id, out index)) return;
            if (!gesture.GetTargetHitResult(touch.Position, out hit)) return;

            moveTouch(index, processCoords(hit.RaycastHit.textureCoord));
        }

        private void touchEndedHandler(object sender, MetaGestureEventArgs metaGestureEventArgs)
        {
            TouchPoint touch = metaGestureEventArgs.Touch;
            if (touch.InputSource == this) return;

            int index;            
            // Ends the mirrored touch by its stored id, not by the incoming one.
            if (!map.TryGetValue(touch.Id, out index)) return;
            endTouch(index);
        }

        private void touchCancelledhandler(object sender, MetaGestureEventArgs metaGestureEventArgs)
        {
            TouchPoint touch = metaGestureEventArgs.Touch;
            if (touch.InputSource == this) return;

            int index;            
            if (!map.TryGetValue(touch.Id, out index)) return;
            cancelTouch(index);
        }

        #endregion
    }
}
