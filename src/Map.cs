/*
 * Controls the level map: it unlocks pins up to the last completed level, keeps at most one pin
 * selected, and shows or hides itself with two alpha tweens. Initialize reads progress,
 * initializes every entry with OnSetActiveHandler as callback, takes the first two TweenAlpha
 * components, and on launches after the first opens the map directly with all pins deselected.
 * Showing plays fadeOut, whose finish enables the back button, scroll and pin colliders. Hiding
 * disables them at once, clears the selection and plays fadeIn, whose finish deactivates the
 * object.
 */
using System;
using UnityEngine;

public class Map : MonoBehaviour, IInitialiazable
{
    public Collider2D backButtonCollider;

    public UIButton backButtonButton;

    [Space(5)]
    public Collider2D scrollCollider;

    [Space(5)]
    public EntryPoint[] entries;

    [Space(5)]
    public MainMenu menu;

    EntryPoint selected;

    TweenAlpha fadeOut;
    TweenAlpha fadeIn;

    public bool setActiveAfterStart;

    public static Map Instance { get; private set; }

    /// <summary>
    /// Static, so the direct-open branch applies to every Map initialized after the first in this
    /// run.
    /// </summary>
    static bool isFirstLaunch = true;

    bool isInitialiazed;

    int lastCompletedLevel;

    void IInitialiazable.Initialize()
    {
        if (isInitialiazed)
        {
            return;
        }

        lastCompletedLevel = LevelRecorder.Instance.LastCompletedLevel;
        Debug.Log("lastCompletedLevel = " + lastCompletedLevel);

        // With lastCompletedLevel 2 and 5 entries, entries 0 to 2 are playable and 3 and 4 locked;
        // the length check stops overrun when progress exceeds the entry count.
        for (int i = 0; i <= lastCompletedLevel && i < entries.Length; i++)
        {
            entries[i].Initialize(true, OnSetActiveHandler);
        }

        for (int i = lastCompletedLevel + 1; i < entries.Length; i++)
        {
            entries[i].Initialize(false, OnSetActiveHandler);
        }

        fadeOut = GetComponents<TweenAlpha>()[0];
        fadeIn = GetComponents<TweenAlpha>()[1];
        Subscriptions();
        gameObject.SetActive(setActiveAfterStart);

        if (!isFirstLaunch)
        {
            gameObject.SetActive(true);
            SetActiveMap(true);
            foreach (var item in entries)
            {
                item.SetActiveEntryPoint(false);
            }
            SoundsManager.Instance.BackGoundLaunch();
        }
        Instance = this;
        isFirstLaunch = false;
        isInitialiazed = true;

    }

    void Subscriptions()
    {
        fadeOut.AddOnFinished(() =>
        {
            backButtonCollider.enabled = true;
            scrollCollider.enabled = true;
            foreach (var item in entries)
            {
                item.SetAcivePinCollider(true);
            }
        });
        backButtonButton.onClick.Add(new EventDelegate(() =>
        {
            SetActiveMap(false);
            menu.SetActiveMenu(true);
        }));
        fadeIn.AddOnFinished(() =>
        {
            gameObject.SetActive(false);
        });
        // The handler hides the map whenever a level is unloaded.
        LevelLoader.Instance.onLevelUnloadEvent += OnLevelLoadHandler;
    }

    [ContextMenu("Reset map")]
    public void RestartLevel()
    {
        // Only resets stored progress; pins already initialized are not changed.
        LevelRecorder.Instance.LastCompletedLevel = 0;
    }

    void OnLevelLoadHandler(object sender, EventArgs e)
    {
        SetActiveMap(false);
    }

    public void OnSetActiveHandler(object _sender, EventArgs args)
    {
        // Assumes the sender is an EntryPoint; tapping pin B while A is selected deactivates A and
        // selects B.
        var sender = (EntryPoint)_sender;
        if (selected == null)
        {
            selected = sender;
        }
        else
        {
            selected.SetActiveEntryPoint(false);
            selected = sender;
        }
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

    public void SetActiveMap(bool value)
    {
        if (value)
        {
            gameObject.SetActive(true);
            FadeOut();
        }
        else
        {
            FadeIn();
            backButtonCollider.enabled = false;
            scrollCollider.enabled = false;
            foreach (var item in entries)
            {
                item.SetAcivePinCollider(false);
            }
            if (selected != null)
            {
                selected.SetActiveEntryPoint(false);
                selected = null;
            }
        }
    }
}
