/*
 * The manager keeps an ordered list of hints, one shared HintEffect and a back-button step, and
 * passes them to every hint at setup. hintToPlay starts at the first hint. Check gates the shop,
 * and a purchase click activates hintToPlay and moves the pointer to the next unused hint.
 * FinishHint moves the pointer on when a non-optional hint at or after it finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Управляет подсказками.
/// </summary>
public class HintsManager : MonoBehaviour, IInitialiazable
{
    public List<Hint> hints;

    [Space(10)]
    public HintEffect effect;

    private event System.EventHandler updateEvent = (a, b) => { };

    private Hint currentHint;
    private Hint currentActiveHint;

    private Hint hintToPlay;

    public static HintsManager Instance { get; private set; }

    [Space(10)]
    public HintStep backButton;

    public bool IsActive
    {
        get
        {
            foreach (Hint hint in hints)
            {
                if (hint.IsActive)
                    return true;
            }

            return false;
        }
    }

    private bool isInitialiazed;

    public void Initialize()
    {
        if (isInitialiazed)
            return;

        effect.Initialize();

        foreach (Hint hint in hints)
        {
            hint.Initialize(backButton.transform.localPosition, backButton.radius, effect, backButton);
        }

        backButton.Initialize(effect);

        // The hints list must be non-empty, or this throws.
        currentHint = hints[0];

        hintToPlay = hints[0];

        Shop.Instance.checkDelegate = Check;
        Shop.Instance.onUseHintClickedEvent += HintClickHandler;

        Instance = this;
        isInitialiazed = true;
    }

    private void HintClickHandler(object sender, EventArgs e)
    {
        hintToPlay.SetActiveHint(true);
        currentActiveHint = hintToPlay;
        // Example: with hints [h0, h1, h2] and h1 used, a click plays h0 and points hintToPlay at
        // h2; if no unused hint follows, the pointer stays.
        SetHintToPlay(hintToPlay);
    }

    /// <summary>
    /// The shop is allowed to proceed only while no hint is active.
    /// </summary>
    private bool Check()
    {
        foreach (Hint hint in hints)
        {
            if (hint.IsActive)
                return false;
        }

        return true;
    }

    public void FinishHint(Hint hint)
    {
        if (currentActiveHint == hint)
            effect.SetActiveEffect(false);

        // Example: with hintToPlay at index 2, a non-optional hint at index 3 finishing moves the
        // pointer to the first unused hint after index 3.
        if (hints.IndexOf(hint) >= hints.IndexOf(hintToPlay) && !hint.isOptional)
            SetHintToPlay(hint);

        //Если проигрывается использованная подсказка, выставить новую
        if (hintToPlay.IsUsed)
            SetHintToPlay(hintToPlay);
    }

    public void SetHintToPlay(Hint finishedHint)
    {
        // IndexOf returns -1 for a hint not in the list, so the search then starts at index 0.
        for (int i = hints.IndexOf(finishedHint) + 1; i < hints.Count; i++)
        {
            if (!hints[i].IsUsed)
            {
                hintToPlay = hints[i];
                return;
            }
        }
    }

    public void SetActiveEffect(bool value)
    {
        effect.SetActiveEffect(value);
    }
}
