using System.Collections.Generic;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;

namespace TouchScript.Examples.UI
{
    /// <summary>
    /// Changes color of the image component.
    /// </summary>
    public class SetColor : MonoBehaviour
    {
        public List<Color> Colors;

        /// <summary>
        /// id indexes Colors directly and must be between 0 and Count-1.
        /// </summary>
        public void Set (int id)
        {
            GetComponent<Image>().color = Colors[id];
        }
    }
}
