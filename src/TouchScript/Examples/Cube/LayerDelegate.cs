using TouchScript.Layers;
using UnityEngine;

namespace TouchScript.Examples.Cube
{
    /// <summary>
    /// LayerDelegate that works with RedirectInput to redirect RenderTextureLayer's TouchPoints to the underlying layer:
    /// - RenderTextureLayer only receives TouchPoints from RedirectInput
    /// - Underlying layer doesn't receive TouchPoints from RedirectInput
    /// </summary>
    public class LayerDelegate : MonoBehaviour, ILayerDelegate
    {
        public RedirectInput Source;
        public TouchLayer RenderTextureLayer;

        public bool ShouldReceiveTouch(TouchLayer layer, TouchPoint touch)
        {
            // The render-texture layer takes only redirected touches and every other layer refuses
            // them, so no touch goes through both.
            if (layer == RenderTextureLayer)
                return touch.InputSource == Source;
            
            return touch.InputSource != Source;
        }
    }
}
