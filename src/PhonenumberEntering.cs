/*
 * Collects digit presses into a label grouped as three, three and four digits, and once twelve
 * characters are shown compares the text with currectCombination. A match invokes onSolved and,
 * after a delay, enables the second label and hides the coin hole; a mismatch shows "ERROR" after
 * a delay, then clears the label and reopens the hole. SetActivePuzzle toggles the buttons'
 * colliders and, only while effects are switched on, the digit effects; SetActiveEffects keeps
 * that flag. Layout is rescaled whenever the advertisement manager raises its adjusting event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhonenumberEntering : BasePuzzle {
    public UILabel mainLabel;
    public UILabel dublerLabel;
    [Space(10)]
    public string currectCombination;
    [Space(10)]
    public string finalCombination;
    [Space(10)]
    public UnityEngine.UI.Button.ButtonClickedEvent onSolved;
    [Space(10)]
    public InteractableArea[] buttons;
    [Space(10)]
    public Collider2D putCoinHole;
    [Space(10)]
    public List<DigitEffect> effects;

    int tapes;

    private bool isActive;
    private bool isEffectsActive;

    public override void Initialize() {
        base.Initialize();
        AdvertiesmentManager.Instance.onAdjusting += Adjust;
        foreach (DigitEffect effect in effects) effect.Initialize();
        foreach (InteractableArea area in GetComponentsInChildren<InteractableArea>()) ((IInitialiazable)area).Initialize();
    }

    private void Adjust(Vector2 size) {
        foreach (InteractableArea button in buttons) AdvertiesmentManager.Instance.Adjust(button.GetComponent<Collider2D>(), new Vector2(1, 1));
        // Width is scaled by the horizontal factor and truncated to an int, so repeated
        // adjustments can drift by a pixel each.
        mainLabel.width = (int)(mainLabel.width * size.x);
    }

    public void PressButton(int number) {
        mainLabel.text += number;

        // Spaces are inserted after the third and sixth digits, so ten digits give "123 456 7890",
        // twelve characters; currectCombination must contain those two spaces to ever match.
        switch (mainLabel.text.Length) {
            case 3:
                mainLabel.text += " ";
                break;
            case 7:
                mainLabel.text += " ";
                break;
            case 12:
                if (mainLabel.text == currectCombination) {
                    onSolved.Invoke();
                    CoroutineExecuter.Instance.Execute(OnSolved(2));
                }
                else
                    CoroutineExecuter.Instance.Execute(OnFalseNumber(2));
                // Deactivating clears the label right away, so the delayed "ERROR" text appears on
                // an empty display after the wait; the coin hole stays shut until the result is
                // shown.
                SetActivePuzzle(false);
                // Must follow SetActivePuzzle(false), which enables the hole; in the other order
                // the hole would stay open while the result is pending.
                putCoinHole.enabled = false;
                break;
        }
        SoundsManager.Instance.TerminalPressed();
    }

    /// <summary>
    /// The failure sequence lasts twice the delay: two seconds to show "ERROR", two more before the
    /// display clears and the coin hole works again.
    /// </summary>
    IEnumerator OnFalseNumber(float delaytime) {
        yield return new WaitForSeconds(delaytime);
        mainLabel.text = "ERROR";
        yield return new WaitForSeconds(delaytime);
        mainLabel.text = string.Empty;
        putCoinHole.enabled = true;
    }

    /// <summary>
    /// On success the coin hole's whole game object is deactivated, so it stays gone after the
    /// result instead of reopening.
    /// </summary>
    IEnumerator OnSolved(float delaytime) {
        yield return new WaitForSeconds(delaytime);
        dublerLabel.enabled = true;
        putCoinHole.gameObject.SetActive(false);
    }

    public override void SetActivePuzzle(bool value) {
        isActive = value;
        if (value) EnablePuzzle();
        else {
            putCoinHole.enabled = true;
            mainLabel.text = string.Empty;
            DisablePuzzle();
        }
        foreach (InteractableArea button in buttons) button.SetActiveCollider(value);
        // Effects follow the puzzle state only while SetActiveEffects has turned them on;
        // otherwise they are left as they are.
        if(isEffectsActive)
            foreach (DigitEffect effect in effects) effect.enabled = value;
    }

    public void FinishPuzzle() {
        DisablePuzzle();
        // Destroy is given the InteractableArea component, so the component is removed while its
        // game object remains.
        foreach (InteractableArea button in buttons) Destroy(button);
    }

    public void SetActiveEffects(bool value) {
        isEffectsActive = value;
        // When the puzzle is inactive the new flag is only stored and takes effect at the next
        // SetActivePuzzle call.
        if (isActive) {
            foreach (DigitEffect effect in effects) effect.enabled = value;
        }
    }
}
