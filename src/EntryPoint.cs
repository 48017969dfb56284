/*
 * Shows one level's pin on the map and switches it between a selected state, with a play or locked
 * button, and an idle state, driven by taps and by the owning map. Initialize must run first: it
 * takes the first and second TweenAlpha found in children as fadeOut and fadeIn, wires the button,
 * tween and gesture callbacks, and picks play or locked mode. Selecting plays fadeOut, whose
 * finish enables the current button's collider, and raises onSetActive so the map can deselect the
 * previous pin. Deselecting disables both buttons and plays fadeIn, whose finish re-enables the
 * pin collider.
 */
using System;
using UnityEngine;

public class EntryPoint : MonoBehaviour
{
    TweenAlpha fadeOut;
    TweenAlpha fadeIn;

    public GameObject playButton;
    public GameObject lockedButton;
    public UISprite bluePin;
    public Collider2D pinCollider;
    public TouchScript.Gestures.TapGesture pinGesture;
    public bool available;
    public int sceneIndex;

    /// <summary>
    /// Starts with an empty handler so it can be raised without a null check.
    /// </summary>
    public event EventHandler onSetActive = (a, b) => { };

    bool isActive;

    public void Initialize(bool available, EventHandler onSetActive)
    {
        fadeOut = GetComponentsInChildren<TweenAlpha>()[0];
        fadeIn = GetComponentsInChildren<TweenAlpha>()[1];
        Subscriptions();
        SetAvailable(available);

        if (onSetActive != null) this.onSetActive += onSetActive;
    }

    void DeactivateEntryPoint(object sender, EventArgs e)
    {
        var colliders = GetComponentsInChildren<Collider2D>();
        foreach (var item in colliders)
        {
            item.enabled = false;
        }
    }

    void Start()
    {
    }

    void Subscriptions()
    {
        playButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            Map.Instance.SetActiveMap(false);
            // Loads this pin's level by sceneIndex after the map starts hiding.
            LevelLoader.Instance.LoadLevel(sceneIndex, 0);
            SoundsManager.Instance.NumbersAndButtons();
        }));
        lockedButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            SoundsManager.Instance.NumbersAndButtons();
        }));
        fadeIn.AddOnFinished(() =>
        {
            pinCollider.enabled = true;
        });
        pinGesture.Tapped += (sender, args) =>
        {
            SetActiveEntryPoint(true);
        };
    }

    void Update()
    {
    }

    public void FadeOut()
    {
        fadeOut.ResetToBeginning();
        fadeOut.PlayForward();
    }

    public void FadeIn()
    {
        fadeIn.ResetToBeginning();
        fadeIn.PlayForward();
    }

    public void SetAvailable(bool value)
    {
        if (value)
        {
            lockedButton.SetActive(false);
            playButton.SetActive(true);
            // The play button becomes clickable only after fadeOut completes.
            fadeOut.AddOnFinished(() =>
            {
                playButton.GetComponent<Collider2D>().enabled = true;
            });
            bluePin.enabled = true;
        }
        else
        {
            lockedButton.SetActive(true);
            playButton.SetActive(false);
            fadeOut.AddOnFinished(() =>
            {
                lockedButton.GetComponent<Collider2D>().enabled = true;
            });
            bluePin.enabled = false;
        }
    }

    public void SetActiveEntryPoint(bool value)
    {
        // isActive makes each transition happen once: a second tap on an already selected pin
        // neither replays the fade nor raises onSetActive again.
        if (value && !isActive)
        {
            isActive = true;
            FadeOut();
            onSetActive(this, null);
        }
        else if (!value && isActive)
        {
            isActive = false;
            playButton.GetComponent<Collider2D>().enabled = false;
            lockedButton.GetComponent<Collider2D>().enabled = false;
            FadeIn();
        }
        // The sound plays on every call, even when no transition happens.
        SoundsManager.Instance.NumbersAndButtons();
    }

    public void SetAcivePinCollider(bool value)
    {
        pinCollider.enabled = value;
    }
}
