/*
 * Drives one tappable digit of NumericPuzzle: each tap steps the stored value through 0–9, updates
 * the label, notifies the puzzle and plays a sound. Initialize must run first, since it fetches
 * the components, sets up the child DigitEffect and subscribes to taps and ad-layout changes.
 */
using System;
using UnityEngine;
using TouchScript.Gestures;

public class DigitSlot : MonoBehaviour {
    private byte value;
    public NumericPuzzle puzzle;
    DigitEffect effect;
    TapGesture gesture;
    UILabel digitLabel;
    Collider2D this2Dcollider;

    bool isInitialized;

    /// <summary>
    /// Converts between the stored number and its character. Adding 48, the code of '0', turns 7
    /// into '7'; the setter expects a digit character.
    /// </summary>
    public char CurrentValue {
        get {
            return (char)(value + 48);
        }

        set {
            this.value = (byte)(value - 48);
            digitLabel.text = this.value.ToString();
        }
    }

    public int effectDigit {
        get { return effect.digit; }
        set { effect.digit = value; }
    }

    public int effecsCount {
        get { return effect.effectsCount; }
        set { effect.effectsCount = value; }
    }

    /// <summary>
    /// Repeat calls only update the effect's digit and count; components and subscriptions are set
    /// up once.
    /// </summary>
    public void Initialize(int effectDigit = 0, int effectsCount = 2) {
        if (isInitialized) {
            effect.digit = effectDigit;
            effect.effectsCount = effectsCount;
            return;
        }
        gesture = GetComponent<TapGesture>();
        digitLabel = GetComponent<UILabel>();
        this2Dcollider = GetComponent<Collider2D>();
        effect = GetComponentInChildren<DigitEffect>();
        effect.Initialize();
        effect.digit = effectDigit;
        effect.effectsCount = effectsCount;
        isInitialized = true;

        RatioFixer.Instance.Adjust(digitLabel, false);
        RatioFixer.Instance.Adjust(transform, false);


        Subscriptions();
    }

    void Subscriptions() {
        gesture.Tapped += DigitPressed;
        AdvertiesmentManager.Instance.onAdjusting += new AdvertiesmentManager.AdjustHandler(Adjust);
    }

    void Adjust(Vector2 size) {
        AdvertiesmentManager.Instance.Adjust(this2Dcollider, size);
        AdvertiesmentManager.Instance.Adjust(transform, size);
        AdvertiesmentManager.Instance.Adjust(digitLabel, size);
    }

    private void DigitPressed(object sender, EventArgs e) {
        // The value wraps around: 9 becomes 10, then 0.
        value++;
        value %= 10;
        CurrentValue = (char)(48 + value);
        puzzle.OnValueChange(this);

        SoundsManager.Instance.NumbersAndButtons();
    }

    public void SetActiveCollider(bool value) {
        this2Dcollider.enabled = value;
    }

    /// <summary>
    /// Enabling the effect component runs DigitEffect.OnEnable, which spawns its particles;
    /// disabling it stops them.
    /// </summary>
    public void SetActiveEffect(bool value) {
        effect.enabled = value;
    }
}
