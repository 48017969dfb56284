/*
 * Shows and hides one shop window with two TweenAlpha components: fadeOut plays on opening and
 * enables the child colliders when finished, while fadeIn plays on closing after disabling them,
 * then raises its events and deactivates the window. Widgets are rescaled to the screen ratio
 * during Initialize, so RatioFixer must be ready first.
 */
using UnityEngine;

public class ShopWindow : MonoBehaviour {
    [HideInInspector]
    public TweenAlpha fadeOut, fadeIn;

    public event System.EventHandler onFadeInFinishEvent = delegate { };
    public event System.EventHandler onFadeInFinishOnceEvent = delegate { };

    public void Initialize() {
        // Relies on component order: the first TweenAlpha is the opening fade, the second the
        // closing fade.
        fadeOut = GetComponents<TweenAlpha>()[0];
        fadeIn = GetComponents<TweenAlpha>()[1];
        Subscriptions();
    }

    private void Subscriptions() {
        fadeOut.onFinished.Add(new EventDelegate(delegate {
            SetActiveColliders(true);
        }));
        fadeIn.AddOnFinished(delegate {
            onFadeInFinishEvent(this, null);
            onFadeInFinishOnceEvent(this, null);
            // Resetting to an empty delegate drops every subscriber, so handlers added to the
            // once-event run on a single close.
            onFadeInFinishOnceEvent = delegate { };
            gameObject.SetActive(false);
        });
        AdvertiesmentManager.Instance.onAdjusting += Adjust;
        AdjustToRatio();
    }

    public void AdjustToRatio() {
        // Inactive widgets are included so hidden parts of the window are scaled too.
        foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true)) {
            RatioFixer.Instance.Adjust(widget);
            RatioFixer.Instance.Adjust(widget.transform);
        }
    }

    void Adjust(Vector2 size) {
        foreach(UIWidget widget in GetComponentsInChildren<UIWidget>(true)) AdvertiesmentManager.Instance.Adjust(widget, size);
    }

    public void FadeOut() {
        fadeOut.ResetToBeginning();
        fadeOut.PlayForward();
    }

    public void FadeIn() {
        fadeIn.ResetToBeginning();
        fadeIn.PlayForward();
    }

    void SetActiveColliders(bool value) {
        foreach (Collider2D c in GetComponentsInChildren<Collider2D>()) {
            c.enabled = value;
        }
    }

    public void OpenWindow() {
        gameObject.SetActive(true);
        FadeOut();
    }

    public void CloseWindow() {
        // Colliders are disabled before the fade starts so the closing window ignores taps.
        SetActiveColliders(false);
        FadeIn();
    }
}
