/*
 * Runs a rate-or-exit dialog opened by the Escape key. Showing it plays fadeOut, blocks input
 * behind it and removes the Escape handler so holding the key does not re-trigger it; fadeOut's
 * finish enables the buttons. Cancelling disables the buttons and plays fadeIn, whose finish
 * restores the Escape handler and releases the blocking collider.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RateUs : MonoBehaviour, IInitialiazable
{
    TweenAlpha fadeOut;
    TweenAlpha fadeIn;

    public List<Collider2D> buttons;
    public Collider2D blockingCollider;

    event EventHandler updateEvent = (a, b) => { };


    public static RateUs Instance { get; private set; }

    public void SetActiveRateUs(bool value)
    {
        if (value)
        {
            FadeOut();
            blockingCollider.enabled = true;
            // Replacing the event with an empty handler drops every subscriber, including
            // updateHandler.
            updateEvent = (a, b) => { };
        }
        else
        {
            FadeIn();
            foreach (var item in buttons)
            {
                item.enabled = false;
            }
        }
    }

    void IInitialiazable.Initialize()
    {
        fadeOut = GetComponents<TweenAlpha>()[0];
        fadeIn = GetComponents<TweenAlpha>()[1];
        updateEvent += updateHandler;

        fadeIn.onFinished.Add(new EventDelegate(() =>
        {
            updateEvent += updateHandler;
            blockingCollider.enabled = false;
        }));

        fadeOut.onFinished.Add(new EventDelegate(() =>
        {
            foreach (var item in buttons)
            {
                item.enabled = true;
            }
        }));

        Instance = this;
    }

    void updateHandler(object sender, EventArgs e)
    {
        // GetKey is true on every frame the key is held; the first call removes this handler, so
        // it fires once.
        if (Input.GetKey(KeyCode.Escape))
        {
            SetActiveRateUs(true);
        }
    }

    public void RateUsPress()
    {
        Application.OpenURL("market://details?id=com.example.the_great_escape");
    }

    public void CancelPressed()
    {
        SetActiveRateUs(false);
    }

    public void ExitPressed()
    {
        Application.Quit();
    }

    void FadeOut()
    {
        fadeOut.ResetToBeginning();
        fadeOut.PlayForward();
    }

    void FadeIn()
    {
        fadeIn.ResetToBeginning();
        fadeIn.PlayForward();
    }

    void Update()
    {
        updateEvent(this, null);
    }
}
