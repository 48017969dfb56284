/*
 * When a circle being dragged touches another circle, both are destroyed. They are replaced by one
 * copy of this circle at its place, with a blended color and a size whose area equals both areas
 * combined.
 */
using TouchScript.Gestures;
using UnityEngine;

namespace TouchScript.Examples.Colors
{
    /// <summary>
    /// Circle behavior. Mixes colors and changes size on collisions.
    /// </summary>
    public class Circle : MonoBehaviour
    {
        private bool isDestroyed;

        /// <summary>
        /// Kills the circle.
        /// </summary>
        /// <returns>Circle's color.</returns>
        public Color Kill()
        {
            // Set before the cancel and Destroy so that a trigger arriving before destruction
            // completes is ignored by OnTriggerEnter2D.
            isDestroyed = true;

            GetComponent<TransformGesture>().Cancel(true, true);
            GetComponent<TransformGesture>().Cancel(true, true);
            var color = GetComponent<Renderer>().sharedMaterial.color;
            Destroy(gameObject);
            return color;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (isDestroyed) return;

            var g = GetComponent<TransformGesture>();
            // Only a circle whose TransformGesture is active (Began or Changed) merges, so of two
            // touching circles the one being moved absorbs the other.
            if (g.State != Gesture.GestureState.Changed && g.State != Gesture.GestureState.Began) return;

            var circle = other.GetComponent<Circle>();
            if (!circle) return;

            var otherColor = circle.Kill();

            // Scales combine like areas: x scales of 3 and 4 give sqrt(9+16) = 5.
            var scale = Mathf.Sqrt(circle.transform.localScale.x*circle.transform.localScale.x +
                                   transform.localScale.x*transform.localScale.x);
            var color = Color.Lerp(GetComponent<Renderer>().sharedMaterial.color, otherColor, 0.5f);

            var go = Instantiate(gameObject);
            go.transform.SetParent(transform.parent);
            go.transform.localPosition = transform.localPosition;
            go.transform.localRotation = transform.localRotation;
            go.transform.localScale = new Vector3(scale, 1, scale);
            go.GetComponent<Renderer>().sharedMaterial.color = color;

            Kill();
        }
    }
}
