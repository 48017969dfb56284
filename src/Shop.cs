/*
 * Keeps the player's coin balance, persisted under the "Coins" PlayerPrefs key and mirrored on a
 * label, and runs the shop's windows. Opening shows the first window behind a blocking collider;
 * closing fades the current window and frees the collider once that fade ends. Buying a hint costs
 * ten coins and needs checkDelegate to approve; a balance under ten sends the player to the second
 * window. Coin offers are passed to the purchaser.
 */
using TouchScript.Gestures;
using UnityEngine;

public class Shop : MonoBehaviour, IInitialiazable {
    public int Coins {
        get {
            return coins;
        }
        set {
            // A negative balance throws before anything is stored, so neither PlayerPrefs, the
            // field nor the label changes.
            if(value < 0) {
                Debug.LogError("Tokens froud faund");
                Console.Instance.WriteLine("Tokens froud faund");
                throw new System.Exception();
            }
            PlayerPrefs.SetInt("Coins", value);
            coins = value;
            coinsLabel.text = Coins.ToString();
        }
    }

    int coins;

    public static Shop Instance {
        get;
        private set;
    }

    public Collider2D blockingCollider;
    [Space(10)]
    public ShopWindow currentWindow; //in inspector
    public ShopWindow[] shopWindows;
    [Space(10)]
    public TapGesture shopButton;
    public Collider2D shopCollider;
    [Space(10)]
    public UILabel coinsLabel;
    [Space(10)]
    public Purchaser purchaser;

    bool isInitialiazed;

    int defaultCoinsValue = 50;

    public event System.EventHandler onUseHintClickedEvent = delegate { };

    public delegate bool CheckBuying();
    /// <summary>
    /// Until another delegate is assigned, calling this throws.
    /// </summary>
    public CheckBuying checkDelegate = delegate () { throw new System.Exception(); };

    void IInitialiazable.Initialize() {
        if(isInitialiazed == true) {
            return;
        }

        // On first run the default of 50 goes through the setter and is saved; otherwise the saved
        // value is read into the field directly, so nothing is rewritten.
        if (PlayerPrefs.HasKey("Coins") == false) {
            Coins = defaultCoinsValue;
        }
        else {
            coins = PlayerPrefs.GetInt("Coins");
            coinsLabel.text = Coins.ToString();
        }
        foreach (ShopWindow window in shopWindows) window.Initialize();
        AdjustToRatio();
        Subscriptions();

        Instance = this;
    }

    void AdjustToRatio() {
        RatioFixer.Instance.Adjust(shopCollider.transform);
        // Scales only the collider's width and horizontal offset.
        RatioFixer.Instance.Adjust(shopCollider, true, false, true, false);

        // GetComponentsInChildren includes the collider's own transform, which was already moved
        // above, so it is skipped here.
        foreach (Transform child in shopCollider.GetComponentsInChildren<Transform>()) {
            if (child != shopCollider.transform)
                RatioFixer.Instance.Adjust(child.transform);
        }
    }

    void Subscriptions() {
        shopButton.Tapped += delegate (object sender, System.EventArgs args) {
            OpenShop();
            SoundsManager.Instance.NumbersAndButtons();
        };
        LevelLoader.Instance.onLevelUnloadEvent += OnLevelLoadHandler;
        AdvertiesmentManager.Instance.onAdjusting += Adjust;
    }

    private void Adjust(Vector2 size) {
        Transform[] children = shopButton.GetComponentsInChildren<Transform>();
        for(int i = 0; i < children.Length; i++)
            AdvertiesmentManager.Instance.Adjust(children[i], size);

        AdvertiesmentManager.Instance.Adjust(shopCollider, size);
    }

    void OnLevelLoadHandler(object sender, System.EventArgs e) {
        shopCollider.enabled = false;
    }

    public void OpenShop() {
        shopWindows[0].OpenWindow();
        // Opening always restarts at the first window, whichever window was current before.
        currentWindow = shopWindows[0];
        blockingCollider.enabled = true;
    }

    public void CloseShop() {
        currentWindow.CloseWindow();
        // The once-event is cleared after firing, so this handler runs for this close only.
        currentWindow.onFadeInFinishOnceEvent += DisableBlockingCollider;
        SoundsManager.Instance.NumbersAndButtons();
    }

    void DisableBlockingCollider(object sender, System.EventArgs e) {
        blockingCollider.enabled = false;
    }

    public void GoToWindow(ShopWindow destination) {
        currentWindow.CloseWindow();
        destination.OpenWindow();
        currentWindow = destination;
        SoundsManager.Instance.NumbersAndButtons();
    }

    public void TempOffer() {
        // Adds 50 coins through the setter, saving them without a purchase.
        Coins += 50;
    }

    public void Offer1() {
        purchaser.BuyCoins(20);
    }

    public void Offer2() {
        purchaser.BuyCoins(60);
    }

    public void Offer3() {
        purchaser.BuyCoins(150);
    }

    public void Offer4() {
        purchaser.BuyCoins(400);
    }

    public void Offer5() {
        purchaser.BuyCoins(900);
    }

    public void Offer6() {
        purchaser.BuyCoins(2000);
    }

    public void UseHintPressed() {
        // The && short-circuits, so checkDelegate is called only with ten or more coins. With 12
        // coins and approval, the event fires and the balance drops to 2; with 12 and refusal
        // nothing happens; with 7 the second window opens.
        if (Coins >= 10 && checkDelegate()) {
            onUseHintClickedEvent(this, null);
            Coins -= 10;
            SoundsManager.Instance.HintUsed();
            CloseShop();
        }
        else if(Coins < 10) {
            GoToWindow(shopWindows[1]);
        }
    }

    [ContextMenu("Reset coins value")]
    public void ZeroCoins() {
        // Goes through the setter, so the zero is also saved to PlayerPrefs.
        Coins = 0;
    }
}
