/*
 * Controls the main menu screen. Showing it activates the object and plays the fadeOut tween,
 * whose finish enables every child collider; hiding it disables those colliders at once and plays
 * the fadeIn tween, whose finish deactivates the object. Initialize runs once per instance, takes
 * the first two TweenAlpha components in order, and uses a static first-launch flag so the logo
 * and intro tweens run only the first time. The play button hands over to the map, and onEnabled
 * and onDisabled let the scene react to each switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour, IInitialiazable
{
    TweenAlpha fadeOut;
    TweenAlpha fadeIn;

    public UIButton playButton;

    [Space(10)]
    [SerializeField]
    bool setActiveAfterStart;

    /// <summary>
    /// Static, so it survives reloads of this scene within one run and is shared by every MainMenu.
    /// </summary>
    static bool isFirstLaunch = true;

    [Space(10)]
    [SerializeField]
    GameObject removeAdsButton;

    [SerializeField]
    GameObject faceBookButton;

    [SerializeField]
    GameObject moreGamesButton;

    [SerializeField]
    GameObject soundButton;
    [Space(10)]

    public TweenPosition fallingPart;
    public TweenPosition raisingPart;
    [Space(10)]
    public GameObject logo;
    [Space(10)]
    public Map map;
    [Space(10)]
    public Button.ButtonClickedEvent onEnabled;
    [Space(10)]
    public Button.ButtonClickedEvent onDisabled;

    public static MainMenu Instance { get; private set; }

    bool isInitialized;

    /// <summary>
    /// Explicit interface implementation, callable only through IInitialiazable; the isInitialized
    /// guard makes repeat calls do nothing.
    /// </summary>
    void IInitialiazable.Initialize()
    {
        if (isInitialized)
        {
            return;
        }

        fadeOut = GetComponents<TweenAlpha>()[0];
        fadeIn = GetComponents<TweenAlpha>()[1];
        // Colliders stay off until fadeOut first finishes.
        SetActiveColliders(false);
        Subscriptions();

        // On later launches the intro is skipped: the logo is hidden, the falling and raising
        // tweens are stopped and snapped to the local origin, the rate dialog is enabled, and the
        // menu starts its hide sequence.
        if (!isFirstLaunch)
        {
            logo.SetActive(false);
            SoundsManager.Instance.BackGound();
            fallingPart.enabled = false;
            raisingPart.enabled = false;

            fallingPart.transform.localPosition = Vector3.zero;
            raisingPart.transform.localPosition = Vector3.zero;

            RateUs.Instance.enabled = true;
            SetActiveMenu(false);
        }
        // Runs after the launch branch, so setActiveAfterStart decides the final active state.
        gameObject.SetActive(setActiveAfterStart);
        Instance = this;
        isFirstLaunch = false;
        isInitialized = true;

        // Ratio adjustment is applied to both the widget and the transform of each of the three
        // side buttons.
        RatioFixer.Instance.Adjust(faceBookButton.GetComponent<UIWidget>(), false);
        RatioFixer.Instance.Adjust(moreGamesButton.GetComponent<UIWidget>(),false);
        RatioFixer.Instance.Adjust(soundButton.GetComponent<UIWidget>(),false);
        RatioFixer.Instance.Adjust(faceBookButton.transform, false);
        RatioFixer.Instance.Adjust(moreGamesButton.transform, false);
        RatioFixer.Instance.Adjust(soundButton.transform, false);
    }

    void Subscriptions()
    {
        fadeOut.AddOnFinished(() =>
        {
            SetActiveColliders(true);
        });
        fadeIn.AddOnFinished(() =>
        {
            gameObject.SetActive(false);
        });
        playButton.onClick.Add(new EventDelegate(() =>
        {
            map.SetActiveMap(true);
            SetActiveMenu(false);
        }));
    }

    public void ActivateColliders()
    {
        foreach (var item in GetComponentsInChildren<Collider2D>())
        {
            item.enabled = true;
        }
    }

    public void SetActiveColliders(bool value = true)
    {
        foreach (var item in GetComponentsInChildren<Collider2D>())
        {
            item.enabled = value;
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

    public void SetActiveMenu(bool value)
    {
        if (value == true)
        {
            gameObject.SetActive(true);
            FadeOut();
            onEnabled.Invoke();
        }
        else
        {
            SetActiveColliders(false);
            FadeIn();
            onDisabled.Invoke();
        }
    }

    public void SetActiveRemoveAds(bool value)
    {
        removeAdsButton.SetActive(value);
    }

    public void ToFacebookPage()
    {
        Application.OpenURL("https://www.facebook.com/examplegames/");
    }

    public void MoreGamesPressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Developers&hl=en");
    }
}
