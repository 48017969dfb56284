/*
 * On start, spawns Total copies of Prefab under the child named "Container", each at a random
 * local position and with a random color from a fixed list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript.Examples.Colors
{
    /// <summary>
    /// Sets initial circles positions and colors.
    /// </summary>
    public class Colors : MonoBehaviour
    {
        public Transform Prefab;
        public int Total = 10;

        private List<Color> colors = new List<Color>
        {
            Color.blue,
            Color.cyan,
            Color.gray,
            Color.green,
            Color.magenta,
            Color.red,
            Color.white,
            Color.yellow,
            Color.black
        };

        private void Start()
        {
            Transform container = transform.Find("Container");
            for (int i = 0; i < Total; i++)
            {
                Transform t = Instantiate(Prefab);
                t.SetParent(container);
                // Integer Random.Range excludes its max, so x and y are whole numbers from -100 to
                // 99.
                t.localPosition = new Vector3(Random.Range(-100, 100),
                                              Random.Range(-100, 100),
                                              0);
                // Using material rather than sharedMaterial gives each copy its own material, so
                // colors differ per instance.
                t.GetComponent<Renderer>().material.color = colors[Random.Range(0, colors.Count)];

            }      
        }
    }
}
