/*
 * Runs a combination lock made of DigitSlot objects: the player taps slots until their digits read
 * currectCombination, and then onPuzzleSolved fires. currectCombination needs at least one
 * character per slot, since each slot's effect is set to the matching digit. SetActivePuzzle fades
 * the panel through two TweenAlpha components, and isActive tracks the state while tween callbacks
 * finish each switch.
 */
using System;
using UnityEngine;
using TouchScript.Gestures;
using UnityEngine.UI;

public class NumericPuzzle : BasePuzzle {
    public DigitSlot[] digitSlots;

    [Space(10)]
    public string currectCombination;

    public bool isEffectsActive;
    TweenAlpha fadeOut;
    TweenAlpha fadeIn;
    [Space(10)]
    bool isActive;

    [Space(10)]
    public GameObject closeButton;
    UIWidget backgound;

    [Space(10)]
    public Button.ButtonClickedEvent onPuzzleSolved;

    [Space(10)]
    public int effectsCount = 2;


    #region IInitialiazable implementation

    public override void Initialize() {
        base.Initialize();
        foreach (var item in GetComponentsInChildren<InteractableArea>()) {
            ((IInitialiazable)item).Initialize();
        }
        // Component order matters: the first TweenAlpha is used as fadeOut and the second as
        // fadeIn.
        fadeOut = GetComponents<TweenAlpha>()[0];
        fadeIn = GetComponents<TweenAlpha>()[1];
        backgound = GetComponent<UIWidget>();

        for (int i = 0; i < digitSlots.Length; i++) {
            // Convert.ToInt32 on a char gives its character code, so subtracting 48 yields the
            // digit; for example, '5' gives 53 − 48 = 5.
            int digit = Convert.ToInt32(currectCombination[i]) - 48;
            digitSlots[i].Initialize(digit, effectsCount);
        }

        foreach (var effect in GetComponentsInChildren<DigitEffect>()) {
            effect.Initialize();
        }

        Subscriptions();
    }

    void Subscriptions() {
        // isActive is cleared only when the fade-in tween ends. The end of the fade-out re-enables
        // the digits and the close button, whose collider FadeIn turned off.
        fadeIn.onFinished.Add(new EventDelegate(delegate () {
            isActive = false;
        }));
        fadeOut.onFinished.Add(new EventDelegate(delegate () {
            SetActiveDigits(true);
            isActive = true;
            closeButton.GetComponent<Collider2D>().enabled = true;
        }));

        AdvertiesmentManager.Instance.onAdjusting += new AdvertiesmentManager.AdjustHandler(Adjust);
        AdjustToRatio();
    }

    void AdjustToRatio() {
        RatioFixer.Instance.Adjust(backgound, false);
        RatioFixer.Instance.Adjust(closeButton.transform, false);
    }

    void Adjust(Vector2 size) {
        AdvertiesmentManager.Instance.Adjust(backgound, size);
        AdvertiesmentManager.Instance.Adjust(closeButton.transform, size);
        AdvertiesmentManager.Instance.Adjust(closeButton.GetComponent<UIWidget>(), size);
    }

    #endregion
    /// <summary>
    /// Rebuilds the whole entry from every slot's CurrentValue and fires onPuzzleSolved on an exact
    /// match. It fires on every change that produces the match.
    /// </summary>
    public void OnValueChange(DigitSlot slot) {
        var chars = currectCombination.ToCharArray();
        int position = 0;
        for (position = 0; position < digitSlots.Length; position++) {
            if (digitSlots[position] == slot) {
                break;
            }
        }
        chars[position] = slot.CurrentValue;
        string s = string.Empty;
        foreach (var item in digitSlots) {
            s += item.CurrentValue.ToString();
        }
        if (s==currectCombination) {
            onPuzzleSolved.Invoke();
        }
    }

    bool CheckCombination() {
        return true;
    }

    /// <summary>
    /// Acts only on a real change of state: true while inactive, or false while active. During the
    /// fade-in, isActive is still true, so another call with false restarts that fade.
    /// </summary>
    public override void SetActivePuzzle(bool value) {
        if (value && !isActive) {
            FadeOut();
            isActive = true;
            SetActiveDigits(value);
            EnablePuzzle();
        }
        else if(!value && isActive){
            FadeIn();
            SetActiveDigits(value);
            DisablePuzzle();
        }
    }

    public void FadeOut() {
        fadeOut.ResetToBeginning();
        fadeOut.PlayForward();
    }

    public void FadeIn() {
        fadeIn.ResetToBeginning();
        fadeIn.PlayForward();
        closeButton.GetComponent<Collider2D>().enabled = false;
    }

    /// <summary>
    /// Also resets each slot's effect digit from the combination before toggling colliders. Effects
    /// follow only if isEffectsActive is set.
    /// </summary>
    private void SetActiveDigits(bool value) {
        for (int i = 0; i < digitSlots.Length; i++) {
            int digit = Convert.ToInt32(currectCombination[i]) - 48;
            digitSlots[i].effectDigit = digit;
            digitSlots[i].SetActiveCollider(value);
            if (isEffectsActive) {
                digitSlots[i].SetActiveEffect(value);
            }
        }
    }

    public void SetActiveEffets(bool value) {
        isEffectsActive = value;
        if (isActive) {
            foreach (var item in digitSlots) {
                item.SetActiveEffect(value);
            }
        }
    }
}
