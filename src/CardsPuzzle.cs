/*
 * Runs a pair-matching board of Card objects. Initialize prepares every card and area, then hides
 * the background of four random cards; StartPuzzle then plays a tween on those backgrounds and
 * activates the board. Cards report presses through SelectedCard and CheckSolution. Once every
 * card is discovered, or a hint is applied, all cards are revealed, colliders go off and
 * onPuzzleSolved fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardsPuzzle : BasePuzzle {
    /// <summary>
    /// The single face-up card waiting for its pair, or null; written by Card.OnCardPress.
    /// </summary>
    public Card SelectedCard { set; get; }

    public Card[] cards;
    public TweenAlpha result;
    List<Card> invisibleCards;
    public bool isHinted;

    [Space(10)]
    public Button.ButtonClickedEvent onPuzzleSolved;

    /// <summary>
    /// If a hint was already applied, turning the puzzle on shows the solved board and fires
    /// onPuzzleSolved instead of enabling taps.
    /// </summary>
    public override void SetActivePuzzle(bool value) {
        if (value) {
            if (isHinted){
                foreach (var card in cards) {
                    card.FadeInBack();
                    card.FadeInFront();
                    result.PlayForward();
                }
                onPuzzleSolved.Invoke();
                SetActiveColliders(false);
                return;
            }
            SetActiveColliders(true);
        }
        else {
            SetActiveColliders(false);
        }
    }

    /// <summary>
    /// Discovered cards keep their colliders off whatever value is passed, so matched pairs cannot
    /// be tapped again.
    /// </summary>
    public void SetActiveColliders(bool value) {
        foreach (var card in cards) {
            if (!card.discovered) {
                card.area.SetActiveCollider(value);
            }
        }
    }

    public void FadeOut() {
        GetComponents<TweenAlpha>()[0].ResetToBeginning();
        GetComponents<TweenAlpha>()[0].PlayForward();
    }

    public void FadeIn() {
        GetComponents<TweenAlpha>()[1].ResetToBeginning();
        GetComponents<TweenAlpha>()[1].PlayForward();
    }

    #region IInitializable implementation

    public override void Initialize() {
        base.Initialize();
        foreach (var card in cards) {
            ((IInitialiazable)card).Initialize();
        }
        foreach (var item in GetComponentsInChildren<InteractableArea>()) {
            ((IInitialiazable)item).Initialize();
        }

        List<Card> temp = new List<Card>();
        invisibleCards = new List<Card>();
        temp.AddRange(cards);
        // This is a partial Fisher–Yates shuffle. Each pass swaps a random card from positions
        // i..end into position i, so the first four slots end up holding four distinct random
        // cards. For example, with eight cards, pass 0 picks from 0–7 and pass 1 picks from 1–7.
        // The loop needs at least four cards.
        for (int i = 0; i < 4; i++) {
            var ind = UnityEngine.Random.Range(i, temp.Count);
            var card = temp[i];
            temp[i] = temp[ind];
            temp[ind] = card;
            temp[i].background.GetComponent<UISprite>().alpha = 0f;
            invisibleCards.Add(temp[i]);
        }
        Subscriptions();
    }

    #endregion

    public void StartPuzzle() {
        foreach (var item in invisibleCards) {
            item.background.GetComponents<TweenAlpha>()[0].ResetToBeginning();
            item.background.GetComponents<TweenAlpha>()[0].PlayForward();
        }
        SetActivePuzzle(true);
        LevelLoader.Instance.onLevelUnloadEvent += new EventHandler(OnLevelLoadHandler);
    }

    void OnLevelLoadHandler(object sender, EventArgs e) { }

    private void Swap<T>(T a, T b) {
        T temp = a;
        a = b;
        b = temp;
    }

    /// <summary>
    /// Returns at the first undiscovered card, so the finishing steps run only once every card is
    /// discovered.
    /// </summary>
    public void CheckSolution() {
        foreach (var card in cards) {
            if (card.discovered != true) {
                return;
            }
        }
        SetActiveColliders(false);
        foreach (var card in cards) {
            card.FadeInBack();
            card.FadeInFront();
            result.PlayForward();
        }
        onPuzzleSolved.Invoke();
    }

    void Subscriptions() {
        // When the puzzle's own first TweenAlpha finishes, undiscovered cards become tappable.
        GetComponents<TweenAlpha>()[0].onFinished.Add(new EventDelegate(delegate () {
            SetActiveColliders(true);
        }));
    }

    public void SetActiveHint(bool value) {
        isHinted = value;
        foreach (var card in cards) {
            // The choice between revealing the front and the back depends on the alpha of the
            // card's own UIBasicSprite.
            if (card.GetComponent<UIBasicSprite>().alpha > 0f) {
                card.FadeInFront();
            }
            else {
                card.FadeInBack();
            }
            result.PlayForward();
        }
        onPuzzleSolved.Invoke();
        SetActiveColliders(false);
    }
}
