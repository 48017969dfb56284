/*
 * Runs a keypad puzzle. Each button press appends a digit to the label, and after symbolsCount
 * presses the keypad locks and the entry is compared with currectCombination. A match fires
 * onSolved and, two seconds later, shows finalCombination. A miss runs a sequence of one-second
 * steps that blanks the label, shows "ERROR" and blanks it again before the keypad reopens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TouchScript.Gestures;
using UnityEngine.UI;

public class CodeEnteringPuzzle : BasePuzzle {
    public UILabel label;

    [Space(10)]
    public string currectCombination;
    [Space(10)]
    public string finalCombination;
    int tapes;

    [Space(10)]
    int symbolsCount = 4;

    [Space(10)]
    public Button.ButtonClickedEvent onSolved;

    [Space(10)]
    public InteractableArea[] buttons;

    [Space(10)]
    [SerializeField]
    List<DigitEffect> effects;
    [Space(10)]
    bool isEffectsActive;


    void Adjust(Vector2 size) {
        foreach (var item in buttons) {
            AdvertiesmentManager.Instance.Adjust(item.GetComponent<Collider2D>(), new Vector2(1f, 1f));
        }
        // The label width scales by the horizontal factor and truncates; for example, 200 * 0.9
        // gives 180.
        label.width = (int)(label.width * size.x);  
    }

    public void PressButton(int number) {
        label.text += number.ToString();
        tapes++;
        if (tapes == symbolsCount) {
            SetActivePuzzle(false);
            if (label.text == currectCombination) {
                onSolved.Invoke();
                CoroutineExecuter.Instance.Execute(OnSuccess(2f));
            }
            else {
                // After a mismatch, tapes resets at once, but the label is cleared only inside
                // OnFail. The keypad stays locked until that sequence ends.
                tapes = 0;
                CoroutineExecuter.Instance.Execute(OnFail(1f));
            }
        }
    }

    private IEnumerator OnFail(float delaytime) {
        yield return new WaitForSeconds(delaytime);
        label.text = string.Empty;
        yield return new WaitForSeconds(delaytime);
        label.text = "ERROR";
        yield return new WaitForSeconds(delaytime);
        label.text = string.Empty;
        SetActivePuzzle(true);
    }

    private IEnumerator OnSuccess(float delaytime) {
        yield return new WaitForSeconds(delaytime);
        label.text = finalCombination;
        SetActiveEffects(false);
    }

    /// <summary>
    /// Effects switch along with the keypad only after SetActiveEffects(true), but a value of false
    /// always turns them off.
    /// </summary>
    public override void SetActivePuzzle(bool value) {
        foreach (var item in buttons) {
            item.SetActiveCollider(value);
        }
        if (isEffectsActive) {
            foreach (var effect in effects) {
                effect.enabled = value;
            }
        }

        if (value) {

            EnablePuzzle();
        }
        else {
            foreach (var effect in effects) {
                effect.enabled = false;
            }
            DisablePuzzle();
        }
    }

    /// <summary>
    /// Destroy on a component removes only the InteractableArea components and leaves their
    /// GameObjects in place.
    /// </summary>
    public void FinishPuzzle() {
        foreach (var item in buttons) {
            Destroy(item);
        }
    }
    

    /// <summary>
    /// Only stores the flag; it takes effect on the next SetActivePuzzle call.
    /// </summary>
    public void SetActiveEffects(bool value) {
        isEffectsActive = value;
    }

    /// <summary>
    /// Runs every time the component is enabled, reopening the keypad.
    /// </summary>
    public void OnEnable() {
        SetActivePuzzle(true);
    }

    public override void Initialize() {
        base.Initialize();

        AdvertiesmentManager.Instance.onAdjusting += new AdvertiesmentManager.AdjustHandler(Adjust);

        foreach(var item in GetComponentsInChildren<InteractableArea>()) {
            ((IInitialiazable)item).Initialize();
        }
    }
}
