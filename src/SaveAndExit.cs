/*
 * Runs the pause menu: a pause control slides a panel in and out, and its save-and-exit button
 * loads level 0. Initialization rescales the widgets to the screen ratio, subscribes to button,
 * advertisement and level-unload events, and publishes Instance last, so RatioFixer, LevelLoader
 * and the advertisement manager must already be initialized.
 */
using UnityEngine;

public class SaveAndExit : MonoBehaviour, IInitialiazable {
    public static SaveAndExit Instance {
        get; private set;
    }

    bool activated;

    [Space(10)]
    public UIButton saveAndExitButton;
    [Space(10)]
    public UIWidget saveAndExitWidget;
    [Space(10)]
    public Collider2D pauseCollider;
    [Space(10)]
    public UIWidget pause;
    public UIWidget backgound; 

    void IInitialiazable.Initialize() {
        // With no collider assigned the first child Collider2D is used; with none at all the
        // indexing throws.
        if(pauseCollider == null)
            pauseCollider = GetComponentsInChildren<Collider2D>()[0];
        AdjustToAspectRatio();
        Subscriptions();

        Instance = this;
    }

    void AdjustToAspectRatio() {
        RatioFixer.Instance.Adjust(pause);
        // Only the collider's width is scaled; height and both offsets are left unchanged.
        RatioFixer.Instance.Adjust(pauseCollider, true, false, false, false);
        RatioFixer.Instance.Adjust(backgound);
        RatioFixer.Instance.Adjust(saveAndExitWidget);
    }

    private void Subscriptions() {
        saveAndExitButton.onClick.Add(new EventDelegate(delegate {
            LevelLoader.Instance.LoadLevel(0);
            SoundsManager.Instance.NumbersAndButtons();
        }));
        AdvertiesmentManager.Instance.onAdjusting += Adjust;
        LevelLoader.Instance.onLevelUnloadEvent += OnLevelUnload;
    }

    /// <summary>
    /// Both colliders are disabled during level unload so the pause and exit buttons cannot be
    /// pressed mid-transition.
    /// </summary>
    void OnLevelUnload(object sender, System.EventArgs e) {
        pauseCollider.enabled = false;
        saveAndExitButton.GetComponent<Collider2D>().enabled = false;
    }

    void Adjust(Vector2 size) {
        AdvertiesmentManager.Instance.Adjust(pauseCollider, size);
        AdvertiesmentManager.Instance.Adjust(saveAndExitButton.GetComponent<UIWidget>(), size);
        AdvertiesmentManager.Instance.Adjust(pause, size);
        AdvertiesmentManager.Instance.Adjust(backgound, size);
    }

    void Update () {
    }

    public void OnPausePress() {
        // Presses alternate: the first TweenPosition plays when opening and the second when
        // closing, with activated recording which one ran last.
        if (activated == false) {
            GetComponentsInChildren<TweenPosition>()[0].ResetToBeginning();
            GetComponentsInChildren<TweenPosition>()[0].PlayForward();
            // The collider is enabled only on opening; closing leaves it enabled.
            GetComponentInChildren<Collider2D>().enabled = true;
            activated = true;
        }
        else {
            GetComponentsInChildren<TweenPosition>()[1].ResetToBeginning();
            GetComponentsInChildren<TweenPosition>()[1].PlayForward();
            activated = false;
        }
        SoundsManager.Instance.NumbersAndButtons();
    }
}
