/*
 * Drives one card of a pair-matching puzzle. A tap on its InteractableArea calls OnCardPress,
 * which flips cards by tweening the background and the area. The open card is recorded in the
 * shared CardsPuzzle.SelectedCard, and every press ends with the puzzle checking for a solution.
 * Initialize must run before taps, since it fetches area and subscribes.
 */
using UnityEngine;

public class Card : MonoBehaviour, IInitialiazable {

    /// <summary>
    /// The card this one matches. Only the pressed card's dubler is compared with the open card, so
    /// each card of a pair must point at the other.
    /// </summary>
    public Card dubler;

    [Space(10)]
    public CardsPuzzle puzzle;

    [Space(10)]
    public GameObject background;
    [HideInInspector]
    public InteractableArea area;

    [Space(10)]
    public bool discovered;
    bool isInitialized;

    void IInitialiazable.Initialize() {
        if (isInitialized) {
            return;
        }
        area = GetComponent<InteractableArea>();
        Subscriptions();
        isInitialized = true;
    }

    /// <summary>
    /// There are three cases. With no open card, this one opens and waits. If the open card is this
    /// card's dubler, both stay revealed, lose their colliders and are marked discovered. Otherwise
    /// this card opens, the earlier one closes and becomes tappable again, and this card becomes
    /// the open one.
    /// </summary>
    public void OnCardPress() {
        if (puzzle.SelectedCard == null) {
            FadeInBack();
            FadeOutFront();
            area.SetActiveCollider(false);
            puzzle.SelectedCard = this;
        }
        else {
            if (this.dubler == puzzle.SelectedCard) {
                FadeInBack();
                FadeOutFront();
                area.SetActiveCollider(false);
                puzzle.SelectedCard.area.SetActiveCollider(false);
                discovered = true;
                puzzle.SelectedCard.discovered = true;
                puzzle.SelectedCard = null;
            }
            else {
                FadeInBack();
                FadeOutFront();
                area.SetActiveCollider(false);
                puzzle.SelectedCard.FadeInFront();
                puzzle.SelectedCard.FadeOutBack();
                puzzle.SelectedCard.area.SetActiveCollider(true);
                puzzle.SelectedCard = this;
            }
        }
        puzzle.CheckSolution();
    }

    public void FadeOutBack() {
        // Relies on the order of components on background: index 0 is used here, and index 1 is
        // used by FadeInBack.
        background.GetComponents<TweenAlpha>()[0].ResetToBeginning();
        background.GetComponents<TweenAlpha>()[0].PlayForward();
    }

    public void FadeOutFront() {
        area.FadeOut();
    }

    public void FadeInBack() {
        background.GetComponents<TweenAlpha>()[1].ResetToBeginning();
        background.GetComponents<TweenAlpha>()[1].PlayForward();
    }

    public void FadeInFront() {
        area.FadeIn();
    }

    void Subscriptions() {
        area.GetComponent<TouchScript.Gestures.TapGesture>().Tapped += (sender, args) => {
            OnCardPress();
        };
    }

    void Update() {
    }
}
