/*
 * Brings a child to the front when its PressGesture fires, by moving it last among its siblings.
 * Start hooks up the existing children. Add clones a random child with a random rotation and a
 * position inside a Width by Height area, then hooks up the clone.
 */
using UnityEngine;
using TouchScript.Gestures;

namespace TouchScript.Examples.Photos
{
    /// <summary>
    /// Container behavior. Initializes items with <see cref="PressGesture"/> and makes them go on the top when pressed.
    /// </summary>
    public class Container : MonoBehaviour
    {
        public int Width = 500;
        public int Height = 500;

        public void Add()
        {
            var item = transform.GetChild(Random.Range(0, transform.childCount));
            var go = Instantiate(item.gameObject);
            go.transform.SetParent(transform);
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
            // Integer ranges exclude their max: with Width 500, x runs from -250 to 249. z is
            // copied from the source so depth stays the same.
            go.transform.localPosition = new Vector3(Random.Range(-Width/2, Width/2),
                                                     Random.Range(-Height/2, Height/2),
                                                     item.localPosition.z);
            initChild(go.transform);
        }

        private void Start()
        {
            var count = transform.childCount;
            for (var i = 0; i < count; i++)
            {
                var child = transform.GetChild(i);
                initChild(child);
            }
        }

        private void initChild(Transform child)
        {
            var gesture = child.GetComponent<PressGesture>();
            // Children without a PressGesture are kept but never brought forward.
            if (gesture != null)
                gesture.Pressed += pressedHandler;
        }

        private void pressedHandler(object sender, System.EventArgs e)
        {
            var item = (sender as Gesture).transform;
            item.SetAsLastSibling();
        }
    }
}
