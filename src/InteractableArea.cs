/*
 * A tappable area: a tap runs actionsWithoutItem and, when the selected inventory item equals
 * item, uses that item and runs actionsWithItem, in the order set by withItemFirst. Two alpha
 * tweens fire UnityEvents when they finish. The collider is resized at setup and on every
 * AdvertiesmentManager adjustment, and is disabled when a level unloads.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using System;

/// <summary>
/// Интерактивная область с проигрыванием твинов
/// </summary>
public class InteractableArea : MonoBehaviour, IInitialiazable
{
    private TweenAlpha fadeOut;
    private TweenAlpha fadeIn;
    Collider2D this2Dcollider;
    TouchScript.Gestures.TapGesture gesture;

    public Item item;

    [Space(10)]
    public UnityEngine.UI.Button.ButtonClickedEvent actionsWithoutItem;
    public UnityEngine.UI.Button.ButtonClickedEvent actionsWithItem;

    [Space(10)]
    public List<EventDelegate> hintsPasser;

    [Space(10)]
    public bool withItemFirst;

    [Space(10)]
    public UnityEngine.UI.Button.ButtonClickedEvent onFadeOutOnFinish;
    public UnityEngine.UI.Button.ButtonClickedEvent onFadeInOnFinish;

    private UIBasicSprite thisImage;

    /// <summary>
    /// It starts as an empty delegate, so Update can raise it every frame without a null check.
    /// </summary>
    private System.EventHandler updateEvent = (a, b) => { };

    private bool isInitialiazed;

    void IInitialiazable.Initialize()
    {
        if (isInitialiazed)
            return;

        gesture = GetComponent<TouchScript.Gestures.TapGesture>();
        this2Dcollider = GetComponent<Collider2D>();
        // Component order matters: the first TweenAlpha is the fade-out and the second is the
        // fade-in.
        fadeOut = GetComponents<TweenAlpha>()[0];
        fadeIn = GetComponents<TweenAlpha>()[1];
        thisImage = GetComponent<UIBasicSprite>();

        RatioFixer.Instance.Adjust(this2Dcollider, true, false, false, false);

        Subscriptions();

        isInitialiazed = true;
    }

    private void Subscriptions()
    {
        // The TapGesture is optional; without it, the area reacts only to calls from other code.
        if (gesture != null)
        {
            gesture.Tapped += ExecuteHandler;
        }

        fadeIn.AddOnFinished(() =>
        {
            onFadeInOnFinish.Invoke();
        });
        fadeOut.AddOnFinished(() =>
        {
            onFadeOutOnFinish.Invoke();
        });

        LevelLoader.Instance.onLevelUnloadEvent += OnLevelLoad;
        AdvertiesmentManager.Instance.onAdjusting += Adjust;
    }

    private void Adjust(Vector2 size)
    {
        AdvertiesmentManager.Instance.Adjust(this2Dcollider, size);
    }
    private void AnchorWidget()
    {
        var canvasTransform = GetComponentInParent<UIPanel>().transform;

        thisImage.SetAnchor(canvasTransform);
        thisImage.ResetAndUpdateAnchors();
    }

    private void OnLevelLoad(object sender, System.EventArgs e)
    {
        SetActiveCollider(false);
    }

    void Update()
    {
        updateEvent(this.gameObject, null);
    }

    /// <summary>
    /// A missing collider is logged with the object's name instead of throwing.
    /// </summary>
    public void SetActiveCollider(bool value)
    {
        try
        {
            this2Dcollider.enabled = value;
        }
        catch (Exception e)
        {
            Debug.Log(name + " " + e.Message);
        }
    }

    public void FadeOut()
    {
        try
        {
            fadeOut.ResetToBeginning();
            fadeOut.PlayForward();
        }
        catch (Exception e)
        {
            Debug.Log(name + " " + e.Message);
        }
    }

    public void FadeIn()
    {
        fadeIn.ResetToBeginning();
        fadeIn.PlayForward();
    }

    /// <summary>
    /// Example: with withItemFirst set and the item selected, the order is ItemUsed,
    /// actionsWithItem, then actionsWithoutItem; otherwise actionsWithoutItem runs first. When item
    /// is null, the match succeeds while nothing is selected.
    /// </summary>
    public void ExecuteHandler(object sender, System.EventArgs args)
    {
        if (withItemFirst)
        {
            if (Inventory.Instance.SelectedItem == item)
            {
                Inventory.Instance.ItemUsed(item);
                actionsWithItem.Invoke();
            }
            actionsWithoutItem.Invoke();
        }
        else
        {
            actionsWithoutItem.Invoke();
            if (Inventory.Instance.SelectedItem == item)
            {
                Inventory.Instance.ItemUsed(item);
                actionsWithItem.Invoke();
            }
        }
    }

    /// <summary>
    /// A new empty event replaces the old one, which also drops listeners set in the inspector.
    /// </summary>
    public void ClearActionsWithoutItem()
    {
        actionsWithoutItem = new UnityEngine.UI.Button.ButtonClickedEvent();
    }

    public void ClearActionsWithItem()
    {
        actionsWithItem = new UnityEngine.UI.Button.ButtonClickedEvent();
    }

    public void EnableColliders()
    {
        this2Dcollider.enabled = true;
    }

    public void DisableCollider()
    {
        this2Dcollider.enabled = false;
    }

    /// <summary>
    /// Each delegate runs in list order.
    /// </summary>
    public void PassHints()
    {
        foreach (EventDelegate d in hintsPasser)
        {
            d.Execute();
        }
    }
}
