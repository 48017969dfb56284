/*
 * A scene area linked to neighbouring locations on the right, left and back. Initialization takes
 * the first TweenAlpha as fadeOut and the second as fadeIn, initializes child InteractableAreas
 * and hooks tween callbacks. Showing plays fadeOut, points the three navigation buttons at the
 * neighbours or hides them, and re-enables tap gestures when the fade ends. Hiding plays fadeIn,
 * disables gestures at once, deactivates puzzles and deactivates the object when the fade ends.
 */
using UnityEngine;

public class Location : MonoBehaviour
{
    public Location right;
    public Location left;
    public Location back;

    public bool disableAfterStart = true;

    public BasePuzzle[] puzzles;

    TweenAlpha fadeOut, fadeIn;

    public void Initialization()
    {
        fadeOut = GetComponents<TweenAlpha>()[0];
        fadeIn = GetComponents<TweenAlpha>()[1];
        foreach(var area in GetComponentsInChildren<InteractableArea>())
        {
            ((IInitialiazable)area).Initialize();
        }
        Subscriptions();
    }

    public void Subscriptions()
    {
        fadeOut.onFinished.Add(new EventDelegate(() => { foreach (var g in GetComponentsInChildren<TouchScript.Gestures.TapGesture>()) g.enabled = true; }));
        fadeIn.onFinished.Add(new EventDelegate(() => gameObject.SetActive(false)));
    }

    public void SetActiveLocation(bool value)
    {
        if (value)
        {
            fadeOut.ResetToBeginning();
            fadeOut.PlayForward();
            if (back != null)
            {
                BackButton.Instance.ActivateButton();
                BackButton.Instance.destination = back;
            }
            else
            {
                BackButton.Instance.DeactivateButton();
            }
            if (right != null)
            {
                RightButton.Instance.ActivateButton();
                RightButton.Instance.destination = right;
            }
            else
            {
                RightButton.Instance.DeactivateButton();
            }
            if (left != null)
            {
                LeftButton.Instance.ActivateButton();
                LeftButton.Instance.destination = left;
            }
            else
            {
                LeftButton.Instance.DeactivateButton();
            }
        }
        else
        {
            fadeIn.ResetToBeginning();
            fadeIn.PlayForward();
            // Gestures are switched off before the fade finishes, so the location being left takes
            // no taps during the transition.
            foreach (var g in GetComponentsInChildren<TouchScript.Gestures.TapGesture>()) g.enabled = false;

            foreach(var puzzle in puzzles)
            {
                puzzle.SetActivePuzzle(false);
            }
        }
    }

    public void GoToLocation(Location location)
    {
        LocationsManager.Instance.GoToLocation(location);
    }
}
