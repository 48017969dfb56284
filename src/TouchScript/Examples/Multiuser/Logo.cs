/*
 * Changes the logo to a random color from COLORS on each tap, subscribing to taps while enabled.
 */
using TouchScript.Gestures;
using UnityEngine;

namespace TouchScript.Examples.Multiuser
{
    /// <summary>
    /// Logo behavior. Changes color on tap.
    /// </summary>
    public class Logo : MonoBehaviour
    {
        private static Color[] COLORS = new Color[]
        {
            Color.yellow,
            Color.red,
            Color.magenta,
            Color.green,
            Color.cyan,
            Color.blue
        };

        private void OnEnable()
        {
            GetComponent<TapGesture>().Tapped += tappedHandler;
        }

        private void OnDisable()
        {
            // Unsubscribing here matches the subscription in OnEnable, so re-enabling does not add
            // a second handler.
            GetComponent<TapGesture>().Tapped -= tappedHandler;
        }

        private void changeColor()
        {
            var color = COLORS[UnityEngine.Random.Range(0, COLORS.Length)];
            // Rerolls until the color differs from the current one, so each tap gives a visible
            // change; with six colors, each roll repeats the current color with a chance of 1/6.
            while (color == GetComponent<Renderer>().material.color)
                color = COLORS[UnityEngine.Random.Range(0, COLORS.Length)];

            GetComponent<Renderer>().material.color = color;
        }


        private void tappedHandler(object sender, System.EventArgs eventArgs)
        {
            changeColor();
        }
    }
}
