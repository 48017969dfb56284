/*
 * Rotates the board by the rotation a PinnedTransformGesture reports, subscribing while enabled
 * and unsubscribing when disabled.
 */
using System;
using TouchScript.Gestures;
using UnityEngine;

namespace TouchScript.Examples.Checkers
{
    /// <summary>
    /// Board behavior, handles <see cref="PinnedTransformGesture"/> to rotate board during the game.
    /// </summary>
    public class Board : MonoBehaviour
    {
        private PinnedTransformGesture gesture;

        private void OnEnable()
        {
            gesture = GetComponent<PinnedTransformGesture>();
            gesture.Transformed += transformedHandler;
        }

        private void OnDisable()
        {
            gesture.Transformed -= transformedHandler;
        }

        private void transformedHandler(object sender, EventArgs e)
        {
            // Applies only the incremental DeltaRotation around RotationAxis, multiplying it onto
            // the current local rotation so that successive gesture updates add up.
            transform.localRotation *= Quaternion.AngleAxis(gesture.DeltaRotation, gesture.RotationAxis);
        }
    }
}
