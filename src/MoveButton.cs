/*
 * Provides a navigation button that sends the player to its destination Location when tapped and
 * then hides itself. It takes the first and second TweenAlpha components as fadeOut and fadeIn:
 * fadeOut is played to show it and only on finish enables the collider and marks it active, while
 * fadeIn is played to hide it. Level unloads disable the collider, and ad-layout changes resize
 * it.
 */
using System;
using TouchScript.Gestures;
using UnityEngine;

public class MoveButton : MonoBehaviour, IInitialiazable 
{
    public Location destination;
    public bool disableAfterStart;

    Collider2D thisCollider2D;

    TweenAlpha fadeOut;
    TweenAlpha fadeIn;

    public bool IsActive
    {
        get
        {
            return isActive;
        }
    }

    TapGesture gesture;

    bool isInitialized;
    bool isActive;

    UIBasicSprite bSprite;

    void DeactivateCollider()
    {
        thisCollider2D.enabled = false;
    }

    void ActivateCollider()
    {
        thisCollider2D.enabled = true;
    }

    void DisableButton()
    {
        fadeIn.ResetToBeginning();
        fadeIn.PlayForward();
    }

    public virtual void Initialize()
    {
        if (isInitialized)
        {
            return;
        }
        fadeOut = GetComponents<TweenAlpha>()[0];
        fadeIn = GetComponents<TweenAlpha>()[1];
        thisCollider2D = GetComponent<Collider2D>();
        bSprite = GetComponent<UIBasicSprite>();
        // With disableAfterStart the button begins hidden and untappable until ActivateButton is
        // called.
        if (disableAfterStart)
        {
            fadeIn.ResetToBeginning();
            fadeIn.PlayForward();
            thisCollider2D.enabled = false;
        }
        gesture = GetComponent<TapGesture>();
        Subscriptions();
        AdjustRatio();
        isInitialized = true;
    }

    protected virtual void AdjustRatio()
    {
        RatioFixer.Instance.Adjust(thisCollider2D, false, withOffset:true);
    }

    void Subscriptions()
    {
        fadeOut.onFinished.Add(new EventDelegate(() =>
        {
            ActivateCollider();
            isActive = true;
        }));
        gesture.Tapped += (sender, args) =>
        {
            GoToDestination();
            DeactivateButton();
        };
        LevelLoader.Instance.onLevelUnloadEvent += OnLevelLoadHandler;
        AdvertiesmentManager.Instance.onAdjusting += Adjust;
    }

    void Adjust(Vector2 size)
    {
        AdvertiesmentManager.Instance.Adjust(thisCollider2D, size);
    }

    void OnLevelLoadHandler(object sender, EventArgs e)
    {
        thisCollider2D.enabled = false;
    }

    public void ActivateButton()
    {
        // Disabling fadeIn stops a hide still in progress from running against the new fadeOut;
        // isActive is set at once although the collider waits for fadeOut to finish.
        fadeIn.enabled = false;
        fadeOut.ResetToBeginning();
        fadeOut.PlayForward();
        isActive = true;
    }

    public void DeactivateButton()
    {
        // The hide tween is replayed only when the button was active, so deactivating a hidden
        // button does not restart it; the collider is turned off either way.
        if (IsActive)
        {
            fadeIn.ResetToBeginning();
            fadeIn.PlayForward();
        }
        isActive = false;
        DeactivateCollider();
    }


    public void GoToDestination()
    {
        if (destination != null)
        {
            LocationsManager.Instance.GoToLocation(destination);
        }
        else
        {
            Console.Instance.WriteLine("destination is null");
        }
        
    }

    

}
