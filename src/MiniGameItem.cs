/*
 * Handles a hidden object that, when tapped, is marked found, becomes untappable, fades in its
 * sprite and line mark, flies a trail effect to the line position and reports itself to
 * MiniGameManager. Initialize hides the line sprite, applies ratio adjustments and wires the tap,
 * tween-finish and ad-layout callbacks; HighlightItem marks it as hinted.
 */
using System;
using UnityEngine;

public class MiniGameItem : MonoBehaviour, IInitialiazable
{
    public TweenAlpha spriteFadeIn;
    public TweenAlpha lineFadeIn;

    public TweenPosition move;

    public ParticleSystem glowEffect;
    public ParticleSystem highlightEffect;
    public ParticleSystem trailEffect;

    public TouchScript.Gestures.TapGesture gesture;
    public event EventHandler onPressed = (a, b) => { };
    public bool IsHighlighted { get; private set; }
    public bool IsFound { get; private set; }

    public Collider2D thisCollider;

    public Transform linePosition;

    public Transform effectsTransform;

    void IInitialiazable.Initialize()
    {
        linePosition.GetComponent<UISprite>().alpha = 0;
        RatioFixer.Instance.Adjust(thisCollider, true,height:false,xOffset:false,yOffset:false);
        // Index 1 skips the collider's own transform, which GetComponentsInChildren returns first,
        // and adjusts the first child.
        RatioFixer.Instance.Adjust(thisCollider.GetComponentsInChildren<Transform>()[1], false);
        RatioFixer.Instance.Adjust(linePosition,false);
        RatioFixer.Instance.Adjust(lineFadeIn.GetComponent<UIWidget>(),false);
        Subscriptions();
    }

    void Subscriptions()
    {
        // Handlers run in subscription order, so item state is updated and the manager notified
        // before onPressed is raised.
        gesture.Tapped += OnPressHandler;
        gesture.Tapped += (sender, e) => 
        {
            onPressed(this,null);
        };
        move.AddOnFinished(() =>
        {
            trailEffect.Stop();
        });
        AdvertiesmentManager.Instance.onAdjusting += Adjust;
    }

    void Adjust(Vector2 size)
    {
        AdvertiesmentManager.Instance.Adjust(thisCollider, size);
        AdvertiesmentManager.Instance.Adjust(move.transform, size);
        AdvertiesmentManager.Instance.Adjust(linePosition, size);
        AdvertiesmentManager.Instance.Adjust(lineFadeIn.GetComponent<UIWidget>(), size);
    }

    void OnPressHandler(object sender, EventArgs e)
    {
        IsFound = true;
        IsHighlighted = true;
        // Disabling the collider stops a second tap from reporting the item twice.
        thisCollider.enabled = false;
        spriteFadeIn.PlayForward();
        lineFadeIn.PlayForward();
        // The move starts at the effects position and ends at the line position; trailEffect stops
        // when it finishes.
        move.from = effectsTransform.localPosition; 
        move.to = linePosition.localPosition;
        move.PlayForward();
        glowEffect.Play();
        trailEffect.Play();
        highlightEffect.Stop();
        MiniGameManager.Instance.FindReport(this);
        SoundsManager.Instance.ItemFound();
    }

    public void HighlightItem()
    {
        highlightEffect.Play();
        IsHighlighted = true;
    }

    void Update()
    {
    }
}
