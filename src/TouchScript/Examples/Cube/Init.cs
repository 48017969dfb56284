/*
 * At start, gives this object's LayerDelegate to the CameraLayer on both the "Scene Camera" object
 * and the "Camera" object, so both layers share the same delegate.
 */
using TouchScript.Layers;
using UnityEngine;

namespace TouchScript.Examples.Cube
{
    /// <summary>
    /// Assigns the <see cref="LayerDelegate"/> to the scene cameras' layers.
    /// </summary>
    public class Init : MonoBehaviour
    {
        private void Start()
        {
            var layerDelegate = GetComponent<LayerDelegate>();
            var cameraObject = GameObject.Find("Scene Camera");
            cameraObject.GetComponent<CameraLayer>().Delegate = layerDelegate;
            cameraObject = GameObject.Find("Camera");
            cameraObject.GetComponent<CameraLayer>().Delegate = layerDelegate;
        }
    }
}
