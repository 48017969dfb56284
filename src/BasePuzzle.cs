/*
 * Base for puzzle components: subclasses define SetActivePuzzle, and EnablePuzzle and
 * DisablePuzzle raise the matching events for listeners.
 */
using System;
using UnityEngine;

public abstract class BasePuzzle : MonoBehaviour, IInitialiazable
{
    private bool isInitialized;

    /// <summary>
    /// Both events start with an empty delegate, so raising them needs no null check.
    /// </summary>
    public event EventHandler onEnablePuzzleEvent = delegate { };
    public event EventHandler onDisablePuzzleEvent = delegate { };

    public virtual void Initialize()
    {
        if (isInitialized)
        {
            return;
        }
        isInitialized = true;
    }

    public abstract void SetActivePuzzle(bool value);
    public virtual void EnablePuzzle() {
        onEnablePuzzleEvent(this, null);
    }
    public virtual void DisablePuzzle() {
        onDisablePuzzleEvent(this, null);
    }
}
