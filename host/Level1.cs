/*
 * Builds scene 1 in code, starting from the initializer that GameScene returns. It creates the
 * objects, adds the game's components to them, and sets their fields and event listeners so that
 * locations, items, puzzles, hints and sounds call one another. Components are created before the
 * lambdas that use them, and some parts start disabled and are switched on by an event elsewhere:
 * the keypad by its cover, the digit effects by the lock's hint, the door step by picking up the
 * key. The helpers below build repeated parts and return the component the caller wires up. The
 * tutorial is added to the initialization sequence after FillMainGameSequence.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene 1, Level1: three locations (Room, Hall, Desk) joined by the move buttons; a key and a
/// coin to pick up; a door that needs the key; a numeric lock, a code keypad, a phone and a cards
/// puzzle; inventory, item presenter, shop, pause, hints and tutorial.
/// </summary>
public static partial class Scenes
{
    static void Level1()
    {
        var initializer = GameScene();
        var root = initializer.transform;
        var sounds = root.GetComponentInChildren<SoundsManager>();
        var functions = Obj("Functions", root).AddComponent<CommonFunctions>();
        var prefabs = Obj("Prefabs", root);
        // The particle template is made under Prefabs before that holder is deactivated, so the
        // template stays inactive in the scene while DigitEffect holds a reference to it.
        var particlesPrefab = Particles("DigitParticles", prefabs.transform).gameObject;
        prefabs.SetActive(false);

        var locations = Obj("Locations", root).AddComponent<LocationsManager>();
        locations.levelNumber = 1;
        // The room leads right to the hall and the hall leads left to the room, but the room has
        // no link to the desk; only the DeskArea tap leads there, and back returns to the room.
        Location room = Place("Room", locations), hall = Place("Hall", locations), desk = Place("Desk", locations);
        locations.locations = new List<Location> { room, hall, desk };
        Set(locations, "currentLocation", room);
        room.right = hall;
        hall.left = room;
        desk.back = room;

        var inventory = InventoryPart(root);
        // The key lies in the hall and the coin on the desk; both are picked up through their
        // listeners further down.
        var keyArea = Area("Key", hall, -200, 0, null, 200, 100);
        var key = keyArea.gameObject.AddComponent<Item>();
        var coinArea = Area("Coin", desk, 0, 0, null, 64, 64);
        var coin = coinArea.gameObject.AddComponent<Item>();
        var presenter = Obj("Presenter", root, 0, 0, -35);
        Sprite(presenter, "presenter", 10, 10);
        Fades(presenter);
        presenter.AddComponent<ItemPresenter>().items = new List<Item> { key, coin };

        // The numeric lock: three digits, each with its particle effect over the digits' shapes.
        var lockPanel = Obj("NumericLock", root, 0, 0, -30);
        Sprite(lockPanel, "numericLock", 500, 300);
        Fades(lockPanel);
        var numeric = lockPanel.AddComponent<NumericPuzzle>();
        // Three characters, one for each of the three digit slots made below.
        numeric.currectCombination = "314";
        // Ten shapes, one for each digit, shared by all three effects; each has two points at x =
        // 5 + d and y = ±20, so Shape3's points are at (8, 20) and (8, -20).
        var shapes = new Transform[10];
        for (int d = 0; d < 10; d++)
        {
            shapes[d] = Obj("Shape" + d, lockPanel).transform;
            Obj("Point" + d + "a", shapes[d], 5 + d, 20);
            Obj("Point" + d + "b", shapes[d], 5 + d, -20);
        }
        numeric.digitSlots = new DigitSlot[3];
        for (int i = 0; i < 3; i++)
        {
            // The digits sit at x = -100, 0 and 100 on the lock panel.
            var digit = Obj("Digit" + (i + 1), lockPanel, -100 + 100 * i, 0, -1);
            digit.AddComponent<UILabel>().text = "0";
            Box(digit, 60, 80, false);
            Tap(digit);
            numeric.digitSlots[i] = digit.AddComponent<DigitSlot>();
            numeric.digitSlots[i].puzzle = numeric;
            var effect = Obj("Effect" + (i + 1), digit).AddComponent<DigitEffect>();
            // Stays off until the lock's hint calls SetActiveEffets(true).
            effect.enabled = false;
            effect.digitsPoints = shapes;
            effect.particlesPrefab = particlesPrefab;
        }
        numeric.closeButton = Button("NumericClose", numeric, 200, 120, () => numeric.SetActivePuzzle(false), false).gameObject;

        // The cards: two pairs, their backs, and the result shown when all are found.
        var cardsPanel = Obj("Cards", root, 0, 0, -30);
        Sprite(cardsPanel, "cardsTable", 500, 400);
        Fades(cardsPanel);
        var cards = cardsPanel.AddComponent<CardsPuzzle>();
        cards.cards = new[] { CardPart("CardA1", cards, -150, 50), CardPart("CardA2", cards, 150, 50), CardPart("CardB1", cards, -150, -100), CardPart("CardB2", cards, 150, -100) };
        // Each card's dubler points to its partner both ways: A1 and A2, B1 and B2.
        cards.cards[0].dubler = cards.cards[1];
        cards.cards[1].dubler = cards.cards[0];
        cards.cards[2].dubler = cards.cards[3];
        cards.cards[3].dubler = cards.cards[2];
        var result = Obj("CardsResult", cardsPanel, 0, 150, -1);
        // The result starts invisible, and its tween fades it in from 0.
        Sprite(result, "cardsResult", 200, 50).alpha = 0;
        cards.result = Tween<TweenAlpha>(result, 0.5f, false);
        cards.result.from = 0;
        var cardsClose = Button("CardsClose", cards, 220, 170, null, false);
        // Closing disables the close button's own collider; it is enabled again only when the
        // panel's TweenAlpha finishes, so the button cannot be tapped again while the panel fades.
        cardsClose.onClick.Add(new EventDelegate(() => { cards.SetActivePuzzle(false); cards.FadeIn(); cardsClose.GetComponent<Collider2D>().enabled = false; }));
        cardsPanel.GetComponent<TweenAlpha>().AddOnFinished(() => cardsClose.GetComponent<Collider2D>().enabled = true);

        // The code keypad on the Hall's wall, behind a cover; it starts when its cover is tapped.
        var keypad = Obj("Keypad", hall, 0, 150);
        var code = keypad.AddComponent<CodeEnteringPuzzle>();
        // Disabled until the cover's tap enables it and turns off the cover's collider.
        code.enabled = false;
        code.currectCombination = "1234";
        code.finalCombination = "OPEN";
        code.label = Obj("CodeLabel", keypad, 0, 70).AddComponent<UILabel>();
        code.buttons = new InteractableArea[4];
        for (int n = 1; n <= 4; n++)
        {
            // A copy for the closure: a lambda capturing n itself would see its value after the
            // loop, 5, on every key.
            int number = n;
            // Keys 1 to 4 at x = -150, -50, 50 and 150.
            code.buttons[n - 1] = Area("CodeKey" + n, keypad.transform, -250 + 100 * n, 0, () => code.PressButton(number), 80, 80, false);
        }
        var cover = Area("KeypadCover", keypad.transform, 0, 0, null, 400, 100);
        // The cover is moved to z = -2, in front of the keys, which stay at the keypad's own
        // depth.
        cover.transform.localPosition = new Vector3(0, 0, -2);
        cover.actionsWithoutItem.AddListener(() => { functions.EnableComponent(code); functions.Disable2DCollider(cover.GetComponent<Collider2D>()); });
        code.onSolved.AddListener(sounds.DoorAndLocksOpening);

        // The phone: a coin in its hole starts it; the right number shows its second label.
        var phoneGo = Obj("Phone", hall, 300, -50);
        var phone = phoneGo.AddComponent<PhonenumberEntering>();
        phone.currectCombination = "555 123 4567";
        phone.mainLabel = Obj("PhoneLabel", phoneGo, 0, 80).AddComponent<UILabel>();
        phone.dublerLabel = Obj("PhoneNote", phoneGo, 0, 120).AddComponent<UILabel>();
        // The note repeats the keypad's combination, 1234, and starts hidden.
        phone.dublerLabel.text = "Code: 1234";
        phone.dublerLabel.enabled = false;
        phone.buttons = new InteractableArea[10];
        for (int d = 0; d < 10; d++)
        {
            int number = d;
            // Three keys to a row: column d % 3 and row d / 3, so key 5 sits at (60, -40) and key
            // 9 starts a fourth row at (-60, -160).
            phone.buttons[d] = Area("PhoneKey" + d, phone, -60 + 60 * (d % 3), 20 - 60 * (d / 3), () => phone.PressButton(number), 50, 50, false);
        }
        var hole = Area("CoinHole", phone, 150, 0, null, 40, 40);
        // The hole reacts to the coin; its listener starts the phone and turns off the hole's
        // collider so the coin is used only once.
        hole.item = coin;
        hole.actionsWithItem.AddListener(() => { phone.SetActivePuzzle(true); hole.DisableCollider(); });
        phone.putCoinHole = hole.GetComponent<Collider2D>();
        phone.onSolved.AddListener(sounds.OooYeah);

        // The room: the lock's safe, the door, the way to the desk and the cards' table.
        Area("Safe", room, -300, 0, () => numeric.SetActivePuzzle(true));
        // Without the key the door only plays the locked sound; with it, the listener at the end
        // of this method completes the level.
        var door = Area("Door", room, 300, 0, sounds.Locked, 150, 250);
        door.item = key;
        door.withItemFirst = true;
        Area("DeskArea", room, 0, 150, () => room.GoToLocation(desk), 200, 80);
        Area("CardsTable", room, 0, -100, () => { cards.StartPuzzle(); cards.FadeOut(); }, 200, 80);
        // Each location knows the puzzles that belong to it: the lock and the cards in the room,
        // the keypad and the phone in the hall.
        room.puzzles = new BasePuzzle[] { numeric, cards };
        hall.puzzles = new BasePuzzle[] { code, phone };

        var right = MovePart("Right", root, 600, 0, false);
        right.destination = hall;
        // The Right button's fade is enabled from the start, unlike the other two; only Left is
        // set to disable itself after the start.
        right.GetComponent<TweenAlpha>().enabled = true;
        MovePart("Left", root, -600, 0, true);
        MovePart("Back", root, -560, 200, false).gameObject.AddComponent<UIButtonFix>();

        // Hints: the lock's (its particles trace the digits), the cards' (solves them), the door's.
        var hints = Obj("Hints", root).AddComponent<HintsManager>();
        hints.effect = Effect("HintEffect", root);
        hints.backButton = Step("HintBack", hints, -600, 0);
        var numericHint = HintPart("NumericHint", hints, room, Step("StepSafe", hints, -300, 0));
        // Turning on the digit effects lets the particles trace the lock's digits.
        numericHint.onHintActivated.AddListener(() => { numeric.SetActiveEffets(true); numericHint.IncludePuzzle(numeric); });
        var cardsHint = HintPart("CardsHint", hints, room, Step("StepCards", hints, 0, -100));
        cardsHint.onHintActivated.AddListener(() => cards.SetActiveHint(true));
        // Until the key is picked up the door hint leads to the Hall and its key, then to the door.
        var doorHint = HintPart("DoorHint", hints, room, Step("StepToHall", hints, 600, 0));
        var stepDoor = Step("StepDoor", hints, 300, 0);
        // This step needs the key and is kept in allSteps, but is not a start step; the key's
        // hints passer sets it later.
        stepDoor.requaredItem = key;
        doorHint.allSteps.Add(stepDoor);
        doorHint.locations.Add(hall);
        doorHint.startSteps.Add(Step("StepKey", hints, -200, 0));

        // Solving the lock also ends its hint and closes the lock's panel.
        numeric.onPuzzleSolved.AddListener(() => { sounds.DoorAndLocksOpening(); numericHint.FinishHint(); numeric.SetActivePuzzle(false); });
        cards.onPuzzleSolved.AddListener(sounds.DoorAndLocksOpening);
        cards.result.AddOnFinished(cardsHint.FinishHint);
        // PassHints runs the hintsPasser delegate added on the next line, which clears the hall
        // step and moves the room step to the door.
        keyArea.actionsWithoutItem.AddListener(() => { inventory.PickUpItem(key); keyArea.FadeIn(); keyArea.DisableCollider(); keyArea.PassHints(); });
        keyArea.hintsPasser.Add(new EventDelegate(() => { doorHint.SetStep(hall, null); doorHint.SetStep(room, stepDoor); }));
        coinArea.actionsWithoutItem.AddListener(() => { inventory.PickUpItem(coin); coinArea.FadeIn(); coinArea.DisableCollider(); });
        // Uses up the key, then completes the level through the locations manager.
        door.actionsWithItem.AddListener(() => { inventory.UseAndDestroyItem(); sounds.DoorAndLocksOpening(); doorHint.FinishHint(); locations.CompleteLevel(); });

        ShopPart(root);
        PausePart(root);
        var tutorial = TutorialPart(root);

        initializer.FillMainGameSequence();
        // Appended after FillMainGameSequence, so the tutorial comes last in the initialization
        // sequence.
        initializer.initializationSquence.Add(tutorial.gameObject);
    }

    /// <summary>
    /// Each location is a 1280 × 720 sprite named after the location, with its fades and a Location
    /// component.
    /// </summary>
    static Location Place(string name, Component parent)
    {
        var go = Obj(name, parent);
        Sprite(go, name, 1280, 720);
        Fades(go, 1);
        return go.AddComponent<Location>();
    }

    static Card CardPart(string name, Component parent, float x, float y)
    {
        var area = Area(name, parent, x, y, null, 100, 140, false);
        var card = area.gameObject.AddComponent<Card>();
        // The cast throws InvalidCastException unless the parent is a CardsPuzzle.
        card.puzzle = (CardsPuzzle)parent;
        // The back is a separate object on the puzzle, at z = -1, in front of the card at the same
        // x and y.
        card.background = Obj(name + "Back", parent, x, y, -1);
        Sprite(card.background, "cardBack", 100, 140);
        Fades(card.background, 1);
        return card;
    }

    static MoveButton MovePart(string name, Component parent, float x, float y, bool disableAfterStart)
    {
        var go = Obj(name, parent, x, y, -5);
        Sprite(go, name, 60, 60);
        Box(go, 60, 60);
        Tap(go);
        Fades(go, 1);
        // RightButton, LeftButton and BackButton are internal to the game: loaded by name.
        var button = (MoveButton)go.AddComponent(typeof(MoveButton).Assembly.GetType(name + "Button"));
        button.disableAfterStart = disableAfterStart;
        return button;
    }

    /// <summary>The button, the main slot, and three spares that slide up and down.</summary>
    static Inventory InventoryPart(Component root)
    {
        var go = Obj("Inventory", root, 0, 0, -10);
        var inventory = go.AddComponent<Inventory>();
        inventory.inventoryButton = Obj("InventoryButton", go, -600, -300);
        Sprite(inventory.inventoryButton, "bag", 60, 60);
        Box(inventory.inventoryButton, 60, 60);
        Tap(inventory.inventoryButton);
        var fades = Fades(inventory.inventoryButton, 1);
        // The bag's first fade goes to 0.5 and its second from 0.5 back to 1.
        fades[0].to = 0.5f;
        fades[1].from = 0.5f;
        fades[1].to = 1;
        // The main slot sits at x = -480 and the spares at -340, -220 and -100, all at y = -300
        // under their parents; only the main slot's box starts enabled.
        inventory.mainSlot = Slot<MainSlot>("MainSlot", go, -480, true);
        var spares = Obj("Spares", go, 0, -150);
        // Three moves on the spares, in this order: from below to rest, from rest to below, and
        // from below to rest again.
        Move(spares, new Vector3(0, -150), Vector3.zero);
        Move(spares, Vector3.zero, new Vector3(0, -150));
        Move(spares, new Vector3(0, -150), Vector3.zero);
        inventory.spares = new InventorySlot[] { Slot<InventorySlot>("Spare1", spares, -340, false), Slot<InventorySlot>("Spare2", spares, -220, false), Slot<InventorySlot>("Spare3", spares, -100, false) };
        return inventory;
    }

    static T Slot<T>(string name, GameObject parent, float x, bool enabled) where T : InventorySlot
    {
        var go = Obj(name, parent, x, -300);
        go.AddComponent<UISprite>();
        Box(go, 110, 110, enabled);
        Tap(go);
        // Two tap gestures on each slot, one with a count of 2 passed to Tap.
        Tap(go, 2);
        return go.AddComponent<T>();
    }

    /// <summary>The hint marker: particles that a rotator sweeps around its centre.</summary>
    static HintEffect Effect(string name, Component parent)
    {
        var go = Obj(name, parent, 0, 0, -15);
        var effect = go.AddComponent<HintEffect>();
        // The particles sit 66 units above the marker's centre, so turning the marker sweeps them
        // round a circle of radius 66.
        effect.particles = Particles(name + "Particles", effect, 0, 66);
        effect.rotator = Tween<TweenRotation>(go, 2, false);
        // One full turn, to -360 on z, over 2 seconds.
        effect.rotator.to = new Vector3(0, 0, -360);
        return effect;
    }

    static HintStep Step(string name, Component parent, float x, float y)
    {
        return Obj(name, parent, x, y).AddComponent<HintStep>();
    }

    static Hint HintPart(string name, HintsManager manager, Location location, HintStep start)
    {
        // The hint adds itself to the manager's list, with one location and one start step.
        var hint = Obj(name, manager).AddComponent<Hint>();
        hint.manager = manager;
        hint.locations.Add(location);
        hint.startSteps.Add(start);
        manager.hints.Add(hint);
        return hint;
    }

    /// <summary>A hand that fades in as the level starts, a status window, and a double-tap
    /// spot whose event hides the hand and opens the window.</summary>
    static Tutorial TutorialPart(Component root)
    {
        var go = Obj("Tutorial", root);
        var tutorial = go.AddComponent<Tutorial>();
        var hand = Obj("Hand", go, 200, -200, -12);
        Sprite(hand, "hand", 80, 80);
        Move(hand, new Vector3(200, -200, -12), new Vector3(250, -150, -12), 1);
        Fades(hand, 0, true, 1);
        tutorial.hands.Add(hand.AddComponent<Hand>());
        tutorial.statusWindow = Window("TutorialWindow", go);
        var spot = Obj("DoubleTap", go, -300, 260, -3);
        Box(spot, 100, 100);
        Tap(spot);
        Tap(spot, 2);
        tutorial.doubleTapListener = spot.AddComponent<DoubleTapListener>();
        // Only hands[0], the hand made above, is hidden by the double tap.
        tutorial.doubleTapListener.onDoubleTap.AddListener(() => { tutorial.hands[0].SetActiveHand(false); tutorial.statusWindow.OpenWindow(); });
        tutorial.effect = Effect("TutorialEffect", tutorial);
        return tutorial;
    }
}
