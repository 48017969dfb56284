/*
 * Forwards taps from the second TapGesture on this object to onDoubleTap, and resizes the collider
 * and transform whenever AdvertiesmentManager raises onAdjusting; Initialize does all of this
 * wiring.
 */
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class DoubleTapListener : MonoBehaviour, IInitialiazable
{
    protected TapGesture once;
    protected TapGesture twice;
    protected Collider2D this2DCollider;


    public UnityEngine.UI.Button.ButtonClickedEvent onDoubleTap;

    void IInitialiazable.Initialize()
    {
        // Component order matters here: index 0 becomes once and index 1 becomes twice, so the
        // object needs two TapGestures.
        once = GetComponents<TapGesture>()[0];
        twice = GetComponents<TapGesture>()[1];
        this2DCollider = GetComponent<Collider2D>();
        Subscriptions();
    }

    void Subscriptions()
    {
        twice.Tapped += (object sender, System.EventArgs args) => { onDoubleTap.Invoke(); };
        
        AdvertiesmentManager.Instance.onAdjusting += Adjust;
      
    }

    void Adjust(Vector2 size)
    {
        AdvertiesmentManager.Instance.Adjust(this2DCollider, size);
        AdvertiesmentManager.Instance.Adjust(transform, size);
    }

}
