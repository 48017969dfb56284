/*
 * Visualizer proxy that hides itself for touches produced by RedirectInput, so those redirected
 * touches are not drawn, and then runs the base update.
 */
using TouchScript.Behaviors.Visualizer;
using UnityEngine;

namespace TouchScript.Examples.Cube
{
    /// <summary>
    /// Example of creating custom TouchVisualizer RedirectInput.
    /// </summary>
    public class CustomTouchProxy : TouchProxy
    {
        protected override void updateOnce(TouchPoint touch)
        {
            if (touch.InputSource is RedirectInput)
                Hide();
            base.updateOnce(touch);
        }
    }
}
