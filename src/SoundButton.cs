/*
 * Toggles game sound, loading its visual state from SoundsManager at startup and flipping both
 * state and sound on each press.
 */
using UnityEngine;

public class SoundButton : StatesButton {
    public override void NextVisualState() {
        base.NextVisualState();
        SoundsManager.Instance.SoundsActive = !SoundsManager.Instance.SoundsActive;
    }

    public void LoadStartState() {
    }

    public void OnPress() {
        NextVisualState();
        SoundsManager.Instance.NumbersAndButtons();
    }

    public override void Initialize() {
        base.Initialize();
        // Sounds on gives state 0, sounds off gives state 1.
        LoadState(System.Convert.ToInt32(!SoundsManager.Instance.SoundsActive));
    }
}
