/*
 * Registers scene builders with Player and supplies the helpers that assemble each scene's
 * GameObjects in code. The static atlas is shared state: GameScene and ExampleScene replace it at
 * the start of each scene, and Sprite registers every new sprite name in whichever atlas is
 * current, so a scene must create its atlas before its first Sprite call. Private fields of the
 * game scripts are written through Set by reflection. Parts built after GameScene find its
 * managers by searching the root, so GameScene has to run first on the same root.
 */
using System.Reflection;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The game's scenes, built in code from the game's classes as the engine would load them from
/// scene files: each game scene is a root holding SceneInitialiazer with every manager as a child,
/// and the inspector's wiring is set here. Missing art is a sprite name in the scene's atlas with
/// a size. This file holds the helpers for the shapes that repeat, the managers every game scene
/// has, and the main menu.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Atlas of the scene being built; Sprite reads it, and each scene replaces it with its own.
    /// </summary>
    static UIAtlas atlas;

    public static void Register()
    {
        // Finding MainMenu already registered means everything was added before, so a second
        // Register call adds nothing twice; the order of the calls below is the order of
        // registration.
        if (Player.SceneIndex("MainMenu") >= 0) return;
        Player.AddScene("MainMenu", MainMenu);
        Player.AddScene("Level1", Level1);
        Player.AddScene("MiniGame", MiniGame);
        RegisterExamples();
    }

    #region helpers
    /// <summary>
    /// Parenting comes before the position, and SetParent with false keeps local values, so (x, y,
    /// z) is relative to the parent when one is given.
    /// </summary>
    static GameObject Obj(string name, Component parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Lets callers pass a GameObject as parent, since a GameObject is not a Component.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        return Obj(name, parent.transform, x, y, z);
    }

    /// <summary>
    /// A name is added to the atlas only the first time it is seen; a later call with the same name
    /// but another size leaves the atlas entry at the first size, while this widget still takes the
    /// new width and height.
    /// </summary>
    static UISprite Sprite(GameObject go, string name, int width, int height)
    {
        var sprite = go.AddComponent<UISprite>();
        if (atlas.GetSprite(name) == null) atlas.spriteList.Add(new UISpriteData { name = name, width = width, height = height });
        sprite.atlas = atlas;
        sprite.spriteName = name;
        sprite.width = width;
        sprite.height = height;
        return sprite;
    }

    /// <summary>
    /// With enabled false the collider exists but is off, so it takes no touches until something
    /// enables it.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width, float height, bool enabled = true)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.enabled = enabled;
        return box;
    }

    /// <summary>The pair of fades that the scripts take by order: [0] shows (0 to 1), [1] hides.
    /// Both wait, unless the first is to play as the scene starts.</summary>
    static TweenAlpha[] Fades(GameObject go, float alpha = 0, bool playShow = false, float duration = 0.3f)
    {
        // GetComponent<UIWidget> also finds a UISprite, so an object that already has a sprite
        // reuses that widget and the alpha applies to what it draws.
        if (go.GetComponent<UIWidget>() == null) go.AddComponent<UIWidget>();
        go.GetComponent<UIWidget>().alpha = alpha;
        // Show keeps TweenAlpha's default to and starts from 0; hide keeps the default from and
        // ends at 0, so with Fades(go, 1) the object starts visible and only hide changes it.
        var show = Tween<TweenAlpha>(go, duration, playShow);
        show.from = 0;
        var hide = Tween<TweenAlpha>(go, duration, false);
        hide.to = 0;
        return new[] { show, hide };
    }

    static T Tween<T>(GameObject go, float duration, bool play) where T : UITweener
    {
        // Only an enabled behaviour gets Update, so a tween created with play false waits until
        // something enables it.
        var tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.enabled = play;
        return tween;
    }

    static TweenPosition Move(GameObject go, Vector3 from, Vector3 to, float duration = 0.3f, bool play = false)
    {
        var tween = Tween<TweenPosition>(go, duration, play);
        tween.from = from;
        tween.to = to;
        return tween;
    }

    /// <summary>A sprite with a collider that runs a callback when clicked (or what the script
    /// adds itself, for none).</summary>
    static UIButton Button(string name, Component parent, float x, float y, EventDelegate.Callback onClick, bool enabled = true)
    {
        // Each button gets a 100 by 50 sprite named after the button and a matching collider; a
        // null onClick adds no delegate.
        var go = Obj(name, parent, x, y, -1);
        Sprite(go, name, 100, 50);
        Box(go, 100, 50, enabled);
        var button = go.AddComponent<UIButton>();
        if (onClick != null) button.onClick.Add(new EventDelegate(onClick));
        return button;
    }

    static TapGesture Tap(GameObject go, int taps = 1)
    {
        var tap = go.AddComponent<TapGesture>();
        // One tap is required unless the caller asks for more.
        tap.NumberOfTapsRequired = taps;
        return tap;
    }

    /// <summary>A tappable area of a location or puzzle, with its fades and actions.</summary>
    static InteractableArea Area(string name, Component parent, float x, float y, UnityAction action, int width = 100, int height = 100, bool enabled = true)
    {
        var go = Obj(name, parent, x, y, -1);
        Sprite(go, name, width, height);
        Box(go, width, height, enabled);
        Tap(go);
        // Areas start shown at alpha 1, so their show fade, which waits, would first drop them to
        // 0.
        Fades(go, 1);
        var area = go.AddComponent<InteractableArea>();
        // A null action leaves actionsWithoutItem without a listener from here.
        if (action != null) area.actionsWithoutItem.AddListener(action);
        return area;
    }

    static ParticleSystem Particles(string name, Component parent, float x = 0, float y = 0)
    {
        var go = Obj(name, parent, x, y);
        go.AddComponent<ParticleSystemRenderer>();
        return go.AddComponent<ParticleSystem>();
    }

    /// <summary>Sets a private [SerializeField] field, as the engine's loader does.</summary>
    static void Set(object target, string field, object value)
    {
        // The field is looked up on the runtime type, public or not; a wrong name makes GetField
        // return null and SetValue then throw, and a value of another type throws
        // ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
    #endregion

    #region managers
    /// <summary>The camera, the root with SceneInitialiazer, and the managers that every game scene
    /// has: console, level recorder, ratio fixer, coroutines, sounds, ads, store and loader.</summary>
    static SceneInitialiazer GameScene()
    {
        Obj("Main Camera").AddComponent<Camera>();
        var root = Obj("Scene");
        var initializer = root.AddComponent<SceneInitialiazer>();
        // Set before any sprite of the scene exists, so every sprite below registers in this
        // atlas.
        atlas = Obj("Atlas", root).AddComponent<UIAtlas>();
        var console = Obj("Console", root);
        // The console and its text list share one object, and the list is handed to the console
        // directly.
        console.AddComponent<Console>().textList = console.AddComponent<UITextList>();
        Obj("LevelRecorder", root).AddComponent<LevelRecorder>();
        Obj("RatioFixer", root).AddComponent<RatioFixer>();
        Obj("CoroutineExecuter", root).AddComponent<CoroutineExecuter>();

        var sounds = Obj("Sounds", root).AddComponent<SoundsManager>();
        // soundsActive is private, so it is set through Set.
        Set(sounds, "soundsActive", true);
        // Every public AudioSource field gets a child source named after the field, so a new such
        // field needs no change here; the terminalSounds array is filled separately with its two
        // sources.
        foreach (var field in typeof(SoundsManager).GetFields())
            if (field.FieldType == typeof(AudioSource)) field.SetValue(sounds, Obj(field.Name, sounds).AddComponent<AudioSource>());
        sounds.terminalSounds = new[] { Obj("terminal1", sounds).AddComponent<AudioSource>(), Obj("terminal2", sounds).AddComponent<AudioSource>() };

        var ads = Obj("Ads", root).AddComponent<AdvertiesmentManager>();
        // newRect is private and set through Set.
        Set(ads, "newRect", new Rect(0, 0.1f, 1, 0.9f));
        ads.connectionCheckingTimeDelay = 2;
        Obj("Store", root).AddComponent<Purchaser>();

        var loader = Obj("Loader", root, 0, 0, -60);
        loader.AddComponent<UIWidget>().alpha = 0;
        // fadeOut is the only TweenAlpha on the loader, so GetComponent on the next line returns
        // that same tween and sets its from to 0, leaving to at the default; it waits until
        // played.
        loader.AddComponent<LevelLoader>().fadeOut = Tween<TweenAlpha>(loader, 0.5f, false);
        loader.GetComponent<TweenAlpha>().from = 0;
        Obj("Bar", loader).AddComponent<UISlider>();
        return initializer;
    }

    /// <summary>The shop: its button and coins, a blocker, and two windows (hint and coins).</summary>
    static Shop ShopPart(Component root)
    {
        var go = Obj("Shop", root);
        var shop = go.AddComponent<Shop>();
        // Finds the Purchaser that GameScene put under the root; without GameScene first,
        // purchaser would be null.
        shop.purchaser = root.GetComponentInChildren<Purchaser>();
        shop.blockingCollider = Box(Obj("ShopBlocker", go, 0, 0, -20), 1280, 720, false);
        // Collider and gesture at the centre, offset to the button; sprite and coins at their spots.
        var button = Obj("ShopButton", go, 0, 0, -5);
        shop.shopCollider = Box(button, 80, 80);
        // The collider stays at the button's origin and is offset by (560, 300), the same spot as
        // the sprite below; offset and sprite position must change together.
        shop.shopCollider.offset = new Vector2(560, 300);
        shop.shopButton = Tap(button);
        Sprite(Obj("ShopSprite", button, 560, 300), "shop", 80, 80);
        shop.coinsLabel = Obj("Coins", button, 560, 240).AddComponent<UILabel>();
        // Both windows exist before their buttons, so each back or forward lambda can capture the
        // other window; every button starts with its collider off.
        var main = Window("ShopMain", go);
        var coins = Window("ShopCoins", go);
        Button("UseHint", main, 0, 60, shop.UseHintPressed, false);
        Button("ToCoins", main, 0, 0, () => shop.GoToWindow(coins), false);
        Button("CloseShop", main, 0, -60, shop.CloseShop, false);
        Button("Offer1", coins, 0, 60, shop.Offer1, false);
        Button("CoinsBack", coins, 0, 0, () => shop.GoToWindow(main), false);
        Button("CloseCoins", coins, 0, -60, shop.CloseShop, false);
        shop.shopWindows = new[] { main, coins };
        // Main is the current window from the start, matching its first place in shopWindows.
        shop.currentWindow = main;
        return shop;
    }

    static ShopWindow Window(string name, GameObject parent)
    {
        var go = Obj(name, parent, 0, 0, -25);
        Sprite(go, name, 600, 400);
        Fades(go);
        // Windows start inactive, at alpha 0 from Fades.
        go.SetActive(false);
        return go.AddComponent<ShopWindow>();
    }

    /// <summary>The pause button, and the menu it slides open with save-and-exit.</summary>
    static void PausePart(Component root)
    {
        var go = Obj("Pause", root);
        var pause = go.AddComponent<SaveAndExit>();
        var button = Obj("PauseButton", go, -580, 300, -5);
        pause.pause = Sprite(button, "pause", 60, 60);
        pause.pauseCollider = Box(button, 60, 60);
        button.AddComponent<UIButton>().onClick.Add(new EventDelegate(pause.OnPausePress));
        var menu = Obj("PauseMenu", go, 0, 500, -30);
        pause.backgound = Sprite(menu, "pauseMenu", 400, 300);
        // Two waiting tweens hold the menu's path: the first slides it from (0, 500) down to (0,
        // 100), the second back up.
        Move(menu, new Vector3(0, 500, -30), new Vector3(0, 100, -30));
        Move(menu, new Vector3(0, 100, -30), new Vector3(0, 500, -30));
        pause.saveAndExitButton = Button("SaveExit", menu.transform, 0, 0, null);
        // Button's sprite is found as its UIWidget, since UISprite derives from UIWidget.
        pause.saveAndExitWidget = pause.saveAndExitButton.GetComponent<UIWidget>();
    }
    #endregion

    #region main menu
    /// <summary>Scene 0: menu with intro parts and logo, rate-us dialog, map with an entry for
    /// each level scene, loader and store.</summary>
    static void MainMenu()
    {
        var initializer = GameScene();
        var root = initializer.transform;

        // The rate dialog starts at alpha 0; its blocker and all three buttons start with
        // colliders off, and each button's collider is listed in rateUs.buttons.
        var rate = Obj("RateUs", root, 0, 0, -50);
        Fades(rate);
        var rateUs = rate.AddComponent<RateUs>();
        rateUs.blockingCollider = Box(Obj("RateBlocker", rate, 0, 0, 1), 1280, 720, false);
        rateUs.buttons.Add(Button("Rate", rate.transform, -150, 0, rateUs.RateUsPress, false).GetComponent<Collider2D>());
        rateUs.buttons.Add(Button("Cancel", rate.transform, 0, 0, rateUs.CancelPressed, false).GetComponent<Collider2D>());
        rateUs.buttons.Add(Button("Exit", rate.transform, 150, 0, rateUs.ExitPressed, false).GetComponent<Collider2D>());

        var go = Obj("Menu", root);
        // The show fade plays on start but waits one second, then takes one second from 0 to 1, so
        // the menu is fully visible about two seconds in.
        var fades = Fades(go, 0, true, 1);
        fades[0].delay = 1;
        var menu = go.AddComponent<MainMenu>();
        // setActiveAfterStart is private, so it is set through Set.
        Set(menu, "setActiveAfterStart", true);
        menu.logo = Obj("Logo", go, 0, 250);
        Sprite(menu.logo, "logo", 400, 120);
        // Both parts slide from 400 units off, one at y 400 and one at y -400, to the centre over
        // one second, starting at once; when the raising part arrives, its onFinished starts the
        // background sound.
        menu.fallingPart = Move(Obj("FallingPart", go), new Vector3(0, 400), Vector3.zero, 1, true);
        menu.raisingPart = Move(Obj("RaisingPart", go), new Vector3(0, -400), Vector3.zero, 1, true);
        menu.raisingPart.AddOnFinished(() => SoundsManager.Instance.BackGoundLaunch());
        menu.playButton = Button("Play", menu, 0, 0, null);
        // These private fields take GameObjects, so each button's gameObject is passed through
        // Set.
        Set(menu, "removeAdsButton", Button("RemoveAds", menu, -400, -250, () => Purchaser.Instance.RemoveAds()).gameObject);
        Set(menu, "faceBookButton", Button("Facebook", menu, 400, -250, menu.ToFacebookPage).gameObject);
        Set(menu, "moreGamesButton", Button("MoreGames", menu, 520, -250, menu.MoreGamesPressed).gameObject);

        var sound = Obj("SoundButton", go, 580, 250, -1);
        Sprite(sound, "sound", 60, 60);
        Box(sound, 60, 60);
        Tap(sound);
        var soundButton = sound.AddComponent<SoundButton>();
        // The on sprite is added first and the off sprite second, so their order in states is on
        // then off.
        soundButton.states.Add(Sprite(Obj("SoundOn", sound), "soundOn", 60, 60));
        soundButton.states.Add(Sprite(Obj("SoundOff", sound), "soundOff", 60, 60));
        Set(menu, "soundButton", sound);

        var map = Obj("Map", root, 0, 0, -2);
        Fades(map);
        // Menu and map are linked both ways.
        menu.map = map.AddComponent<Map>();
        menu.map.menu = menu;
        menu.map.backButtonButton = Button("MapBack", menu.map, -580, 300, null, false);
        menu.map.backButtonCollider = menu.map.backButtonButton.GetComponent<Collider2D>();
        var scroll = Obj("Scroll", map);
        Sprite(scroll, "map", 1600, 600);
        // The scroll collider starts off; PositionRestriction gets from -300 and to 300 for the
        // dragged strip.
        menu.map.scrollCollider = Box(scroll, 1600, 600, false);
        scroll.AddComponent<TransformGesture>();
        var restriction = scroll.AddComponent<PositionRestriction>();
        restriction.from = -300;
        restriction.to = 300;
        // Two entries, for scene indices 1 and 2, at x -400 and 0 along the scroll.
        menu.map.entries = new[] { Entry(scroll, 1, -400), Entry(scroll, 2, 0) };
        var viewport = Obj("MapViewport", map).AddComponent<UIViewport>();
        viewport.gameObject.AddComponent<Camera>();
        // Corners at (-500, 250) and (500, -250) bound a 1000 by 500 view.
        viewport.topLeft = Obj("ViewTopLeft", map, -500, 250).transform;
        viewport.bottomRight = Obj("ViewBottomRight", map, 500, -250).transform;

        // Runs last, once every part above exists.
        initializer.FillMainMenuSequence();
    }

    /// <summary>A map entry: its pin, and the play and locked buttons that fade in above it.</summary>
    static EntryPoint Entry(GameObject scroll, int scene, float x)
    {
        var go = Obj("Entry" + scene, scroll, x, 0, -1);
        var entry = go.AddComponent<EntryPoint>();
        entry.sceneIndex = scene;
        var pin = Obj("Pin" + scene, go);
        entry.bluePin = Sprite(pin, "pin", 60, 60);
        // Pin collider starts off.
        entry.pinCollider = Box(pin, 60, 60, false);
        entry.pinGesture = Tap(pin);
        var buttons = Obj("Buttons" + scene, go, 0, 80);
        // Play and locked buttons share one spot 80 above the pin, under a single object starting
        // at alpha 0, so one pair of fades shows or hides both.
        Fades(buttons);
        entry.playButton = Button("Play" + scene, buttons.transform, 0, 0, null, false).gameObject;
        entry.lockedButton = Button("Locked" + scene, buttons.transform, 0, 0, null, false).gameObject;
        return entry;
    }
    #endregion
}
