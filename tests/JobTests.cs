/*
 * Runs each job's command script against a scene through Game.Play and checks the lines it prints.
 * Scripts mix waits in seconds, taps and drags on named objects, key presses, menu items and
 * network switches. The checked lines include life-cycle messages, sounds, ads, store logs, and
 * object sizes, positions and alpha. Tests that reuse one Game play a second run after the first,
 * and read game.Prefs, to show that settings and progress were kept. Expected texts go to
 * Game.InOrder in the order the script should produce them.
 */
using System.IO;
using Xunit;

/// <summary>One test a job of shared/jobs.md, each played through the start in its own process.</summary>
public class JobTests
{
    const string ToLevel1 = "wait 2.5; tap Play; wait 1; tap Pin1; wait 0.5; tap Play1; wait 4; ";
    /// <summary>
    /// Walks right, takes the Key, walks back left and opens the inventory, with waits long enough
    /// for each fade; J7 then selects the key in Spare1.
    /// </summary>
    const string GetKey = "tap Right; wait 1; tap Key; wait 0.5; tap Left; wait 1; tap InventoryButton; wait 1; ";

    [Fact]
    public void J1_SceneStartsEachObjectInOrderAndFitsA2To1Screen()
    {
        // 1440x720 is a 2:1 screen. Every object must report in scene order, none may print "not
        // been", and the Facebook button's position is checked on that screen.
        var output = new Game().Play("wait 2.5; show Facebook", "MainMenu --screen 1440x720");
        Game.InOrder(output, "Console has been", "LevelRecorder has been", "RatioFixer has been", "CoroutineExecuter has been",
            "Sounds has been", "RateUs has been", "Menu has been", "Ads has been", "Loader has been", "Store has been",
            "Map has been", "SoundButton has been", "Facebook [Facebook] 112x50 at (450, -250");
        Assert.DoesNotContain("not been", output);
        // A separate run that starts straight in Level1 and opens the shop on the same screen
        // size.
        output = new Game().Play("wait 1; show ShopButton; tap ShopButton; wait 0.5; show ShopMain", "Level1 --screen 1440x720");
        Game.InOrder(output, "ShopButton at (630, 300", "ShopMain [ShopMain] 675x400");
    }

    [Fact]
    public void J2_MainMenuOpensAfterItsFadeAndSkipsTheIntroOnReturn()
    {
        // Tapping Play before the 2.5 s intro ends finds no active Map. Facebook and MoreGames
        // then print their links. Coming back through SaveExit shows the Map with no active Logo,
        // so the intro is not replayed.
        var output = new Game().Play("tap Play; show Map; wait 2.5; show Menu; tap Facebook; tap MoreGames; tap Play; wait 1; show Map; "
            + "tap Pin1; wait 0.5; tap Play1; wait 4; tap PauseButton; wait 0.5; tap SaveExit; wait 4; show Map; show Logo");
        Game.InOrder(output, "? no active object Map", "RemoveAds [RemoveAds]", "open: https://www.facebook.com", "open: https://play.google.com",
            "Map 100x100", "Tutorial has been", "SoundButton has been", "Map 100x100", "? no active object Logo");
    }

    [Fact]
    public void J3_MapUnlocksUpToTheLastLevelAndSelectsOneEntry()
    {
        var output = new Game().Play("wait 2.5; tap Play; wait 1; show Scroll; tap Pin1; wait 0.5; tap Pin2; wait 0.5; show Scroll; tap MapBack; wait 2.5; show Menu");
        // Ending an expected text with \n requires nothing after the size on that line, which
        // tells a plainly shown object apart from the same one at alpha 0 or with a position.
        // After Pin2, the first entry's buttons are at alpha 0 and level 2 shows Locked2.
        Game.InOrder(output, "Pin1 [pin]", "Play1", "Pin2 at", "Locked2",
            "Buttons1 100x100 alpha=0", "Play1 [Play1] 100x50\n", "Buttons2 100x100\n", "Locked2 [Locked2] 100x50 at", "Menu 100x100\n");
        // No third pin is ever printed on the map.
        Assert.DoesNotContain("Pin3", output);
    }

    [Fact]
    public void J4_LoaderFillsItsBarWithCollidersOffThenShowsAnAdAndLoads()
    {
        // After SaveExit the Loader's bar reads 0.3 at the 1.5 s mark while the Room and Safe are
        // still listed. An interstitial ad comes before the menu scene starts.
        var output = new Game().Play("wait 1; tap PauseButton; wait 0.5; tap SaveExit; wait 1.5; show Loader; show Room; wait 2.5", "Level1");
        Game.InOrder(output, "Bar value=0.3", "Room [Room]", "Safe [Safe] 100x100\n", "ad: interstitial", "Menu has been");
    }

    [Fact]
    public void J5_CompletingALevelUnlocksTheNextEntryAlsoInANewRun()
    {
        var game = new Game();
        // The same Game plays twice, so the second run reads the prefs file the first one wrote.
        // Completing level 1 from the Locations menu must be logged, saved as
        // LastCompletedLevel=1, and show Pin2 and Play2 on the map.
        var output = game.Play("wait 1; menu Locations CompleteLevel; wait 6", "Level1");
        Assert.Contains("log: lastCompletedLevel = 1", output);
        Assert.Contains("LastCompletedLevel=1", File.ReadAllText(game.Prefs));
        output = game.Play("wait 2.5; tap Play; wait 1; show Entry2");
        Assert.Contains("Pin2 [pin]", output);
        Assert.Contains("Play2", output);
    }

    [Fact]
    public void J6_MoveButtonsShowTheNeighboursAndFadeToThem()
    {
        var output = new Game().Play("wait 1; show Scene; tap Right; wait 1; show Scene", "Level1");
        // After tapping Right the Hall is shown and the two move buttons swap which one is at
        // alpha 0.
        Game.InOrder(output, "Room [Room]", "Right [Right] 60x60 at", "Left [Left] 60x60 alpha=0\n",
            "sound: goToLocation", "Hall [Hall]", "Right [Right] 60x60 alpha=0\n", "Left [Left] 60x60 at");
        // From the move sound on, the Room is no longer listed.
        Assert.DoesNotContain("Room [Room]", output.Substring(output.IndexOf("sound: goToLocation")));
    }

    [Fact]
    public void J7_AnAreaRunsItsItemActionsFirstWhenTheItemIsSelected()
    {
        var output = new Game().Play("wait 1; tap Door; " + GetKey + "tap Spare1; tap Door", "Level1");
        // The door first plays locked. With the key taken and selected it opens, and a further tap
        // plays locked again.
        Game.InOrder(output, "sound: locked", "sound: itemFinding", "sound: choseItem", "sound: doorAndLocksOpening", "sound: locked");
    }

    [Fact]
    public void J8_InventoryKeepsPresentsSelectsAndUsesItems()
    {
        var output = new Game().Play("wait 1; tap Right; wait 1; tap Key; wait 0.5; show Presenter; tap Left; wait 1; show Presenter; show Inventory; "
            + "tap InventoryButton; wait 1; show Spare1; tap Spare1; show MainSlot; wait 0.6; tap Spare1 2; wait 0.5; show Presenter; "
            + "tap Door; show Inventory", "Level1");
        // The Presenter shows the key and fades to alpha 0 after leaving the room. Spare1 holds
        // the key, and a tap moves it into MainSlot. Two more taps on Spare1 present it again, and
        // using it on the Door leaves MainSlot empty.
        Game.InOrder(output, "Presenter [Key] 725x362\n", "Presenter [Key] 725x362 alpha=0", "Spare1 [Key] 110x55\n",
            "Spare1 [Key] 110x55 at", "MainSlot [Key] 115x57", "Presenter [Key] 725x362\n", "MainSlot 115x57\n", "Spare1 110x55");
    }

    [Fact]
    public void J9_NumericLockOpensTurnsDigitsAndFiresSolved()
    {
        // A count after a name repeats the tap, as the expected texts show. Thirteen taps take
        // Digit1 from 0 to 3, one tap on Digit2 gives 1, and Digit3 reads 3 after three taps and 4
        // after a fourth, which opens the lock.
        var output = new Game().Play("wait 1; tap Safe; wait 0.5; show NumericLock; tap Digit1 13; tap Digit2; tap Digit3 3; show Digit3; tap Digit3; wait 0.5; show NumericLock", "Level1");
        Game.InOrder(output, "NumericLock [numericLock] 500x300\n", "Digit1 \"0\"", "Digit3 \"3\"", "sound: doorAndLocksOpening",
            "NumericLock [numericLock] 500x300 alpha=0", "Digit1 \"3\"", "Digit2 \"1\"", "Digit3 \"4\"");
    }

    [Fact]
    public void J10_CodeKeypadShowsErrorThenTakesTheRightCode()
    {
        // Four taps on CodeKey1 make a wrong code that reads ERROR. Keys 1, 2, 3 and 4 then read
        // 1234, and two seconds later OPEN.
        var output = new Game().Play("wait 1; tap Right; wait 1; tap KeypadCover; tap CodeKey1 4; wait 2.5; show CodeLabel; wait 1; "
            + "tap CodeKey1; tap CodeKey2; tap CodeKey3; tap CodeKey4; show CodeLabel; wait 2; show CodeLabel", "Level1");
        Game.InOrder(output, "CodeLabel \"ERROR\"", "sound: doorAndLocksOpening", "CodeLabel \"1234\"", "CodeLabel \"OPEN\"");
    }

    [Fact]
    public void J11_PhoneTakesACoinAndANumber()
    {
        // Three taps on PhoneKey5 and one each on keys 1 to 6 make "555 123 456", the first
        // expected label.
        var dial = "tap PhoneKey5 3; tap PhoneKey1; tap PhoneKey2; tap PhoneKey3; tap PhoneKey4; tap PhoneKey5; tap PhoneKey6; ";
        // The coin from the desk must be placed in CoinHole before each attempt. PhoneKey8 blanks
        // the label. A lone 1 ends in ERROR and brings the CoinHole back. The full number with
        // PhoneKey7 plays oooYeah and shows the code note.
        var output = new Game().Play("wait 1; tap DeskArea; wait 1; tap Coin; wait 0.5; tap Back; wait 1; tap Right; wait 1; "
            + "tap InventoryButton; wait 1; tap Spare1; tap CoinHole; " + dial + "show PhoneLabel; tap PhoneKey8; "
            + "tap InventoryButton; wait 1; tap Spare1; tap CoinHole; tap PhoneKey1; show PhoneLabel; wait 1.5; show Phone; wait 2; show CoinHole; "
            + "tap InventoryButton; wait 1; tap Spare1; tap CoinHole; " + dial + "tap PhoneKey7; wait 2.5; show Phone", "Level1");
        Game.InOrder(output, "PhoneLabel \"555 123 456\"", "PhoneLabel \"\"", "PhoneLabel \"ERROR\"", "CoinHole [CoinHole] 40x40 at",
            "sound: oooYeah", "PhoneNote \"Code: 1234\"");
        // The final show Phone lists no CoinHole after the note.
        Assert.DoesNotContain("CoinHole", output.Substring(output.LastIndexOf("PhoneNote")));
    }

    [Fact]
    public void J12_CardsKeepPairsCloseAWrongOneAndShowTheResult()
    {
        var output = new Game().Play("wait 1; tap CardsTable; wait 0.5; tap CardA1; tap CardB1; wait 0.5; show Cards; "
            + "tap CardA1; tap CardA2; tap CardB1; tap CardB2; wait 0.6; show Cards", "Level1");
        // A1 and B1 don't pair, so A1 turns back to its cardBack while B1 stays face up. Matching
        // A1 with A2 and B1 with B2 plays the opening sound and shows the result.
        Game.InOrder(output, "CardA1 [CardA1] 100x140 alpha=0 at", "CardA1Back [cardBack] 100x140\n", "CardB1 [CardB1] 100x140\n",
            "sound: doorAndLocksOpening", "CardsResult [cardsResult] 200x50\n");
    }

    [Fact]
    public void J13_AHintMarksItsStepOrTheItemAndFollowsThePlayer()
    {
        var output = new Game().Play("wait 1; tap ShopButton; wait 0.5; tap UseHint; wait 0.5; show HintEffect; tap Safe; wait 1; show Scene; "
            + "tap Digit1 3; tap Digit2; tap Digit3 4; wait 0.5; show HintEffect; tap ShopButton; wait 0.5; tap UseHint; wait 1; show CardsResult; "
            + "tap DeskArea; wait 1; tap Coin; wait 0.5; tap Back; wait 1; tap ShopButton; wait 0.5; tap UseHint; wait 0.5; show HintEffect; "
            + "tap Right; wait 1; show HintEffect; tap Key; wait 0.5; tap Left; wait 1; show HintEffect; tap ShopButton; wait 0.5; tap UseHint; show Coins; tap CloseShop; wait 0.5; "
            + "tap InventoryButton; wait 1; show HintEffect; tap Spare2; show HintEffect; tap Spare1; show HintEffect; tap Right; wait 1; show HintEffect; "
            + "tap InventoryButton; wait 1; tap Spare2; tap Left; wait 1; show HintEffect; tap InventoryButton; wait 1; tap Spare1; show HintEffect", "Level1");
        // Each hint places particles on the next step or on the item to take. The expected
        // positions follow the player between views and into the inventory; (300, 66) and (-220,
        // -256) return whenever the player comes back to the same view. Coins reads 20 after the
        // hints bought in this run.
        Game.InOrder(output, "particles at (-300, 66)", "DigitParticles1 particles at (-92,", "HintEffectParticles\n",
            "HintEffectParticles\n", "sound: hintUsed", "CardsResult [cardsResult] 200x50\n", "particles at (600, 66)", "particles at (-200, 66)",
            "particles at (-480, -256)", "Coins \"20\"",
            "particles at (-220, -256)", "particles at (300, 66)", "particles at (-220, -256)", "particles at (-600, 66)",
            "particles at (300, 66)", "particles at (-220, -256)");
    }

    [Fact]
    public void J15_UnpaidStoreKeepsTheAdsAndTheRemoveAdsButton()
    {
        var output = new Game().Play("wait 2.5; tap RemoveAds; wait 0.5; show RemoveAds; tap Play; wait 1; tap Pin1; wait 0.5; tap Play1; wait 4; net lan; wait 3");
        // With the payment declined, the RemoveAds button stays. In the level an interstitial
        // still shows, and once the network comes up so does the banner.
        Game.InOrder(output, "OnInitialized: PASS", "console: Buying remove_ads", "PurchaseFailureReason: PaymentDeclined",
            "RemoveAds [RemoveAds] 100x50 at", "ad: interstitial", "ad: banner defaultBanner");
    }

    [Fact]
    public void J14_ShopKeepsCoinsGoesToTheCoinsWindowAndAsksTheStore()
    {
        var game = new Game();
        // Coins start at 50 and the reset menu item takes them to 0. Asking for a hint then leads
        // to a purchase of coins20, which is declined, and the shop shows its coins window.
        var output = game.Play("wait 1; show Coins; menu Shop Reset coins value; tap ShopButton; wait 0.5; tap UseHint; wait 0.5; tap Offer1; show Shop", "Level1");
        Game.InOrder(output, "Coins \"50\"", "console: Buying", "coins20",
            "PurchaseFailureReason: PaymentDeclined", "Coins \"0\"", "ShopCoins [ShopCoins]");
        // A second run on the same Game still reads 0 coins.
        Assert.Contains("Coins \"0\"", game.Play("wait 1; show Coins", "Level1"));
    }

    [Fact]
    public void J16_BannerComesWithTheNetworkAndRescalesTheListeners()
    {
        var output = new Game().Play("wait 1; tap ShopButton; wait 0.5; tap CloseShop; wait 0.5; net lan; wait 3; tap ShopButton; wait 0.5; "
            + "show ShopMain; show Main Camera; net off; wait 2.5; show ShopMain; show Main Camera; "
            + "menu Ads Remove ads; net lan; wait 3; show Main Camera", "Level1");
        // With the banner up, the camera rect shrinks to a height of 0.9, and the shop sizes scale
        // with it: 400 becomes 360 and 50 becomes 45. Once the network is off they return to 400
        // and 50 and the camera has no rect.
        Game.InOrder(output, "ad: banner defaultBanner", "ShopMain [ShopMain] 600x360", "UseHint [UseHint] 100x45",
            "Main Camera camera rect=(0, 0.1) (1, 0.9)", "ad: banner removed", "ShopMain [ShopMain] 600x400", "UseHint [UseHint] 100x50",
            "Main Camera camera\n", "Main Camera camera\n");
        // Splitting on the banner text gives one more part than it has occurrences, so a single
        // part after the first means the banner came only once; after Remove ads, the second net
        // lan brings none.
        Assert.Single(output.Split("ad: banner defaultBanner")[1..]);
    }

    [Fact]
    public void J17_SoundButtonSwitchesAndKeepsTheSetting()
    {
        var game = new Game();
        var output = game.Play("wait 2.5; show SoundButton; tap SoundButton; show SoundButton; tap Facebook");
        // Tapping the sound button swaps its icon from soundOn to soundOff, and SoundsActive=0 is
        // saved.
        Game.InOrder(output, "sound: backGound", "SoundOn [soundOn]", "SoundOff [soundOff]", "open:");
        Assert.Contains("SoundsActive=0", File.ReadAllText(game.Prefs));
        output = game.Play("wait 2.5; show SoundButton; tap Play; wait 1; tap Pin1");
        // The second run starts with sound off and prints no sound lines at all.
        Assert.Contains("SoundOff [soundOff]", output);
        Assert.DoesNotContain("sound:", output);
    }

    [Fact]
    public void J18_EscapeOpensTheExitDialog()
    {
        var output = new Game().Play("wait 2.5; key Escape; wait 0.5; show RateUs; tap Rate; tap Cancel; wait 0.5; show RateUs; key Escape; wait 0.5; tap Exit; show RateUs");
        // Escape opens RateUs; Rate opens the store link and Cancel fades the dialog to alpha 0. A
        // second Escape and Exit quit the game.
        Game.InOrder(output, "RateUs 100x100\n", "Cancel [Cancel] 100x50 at", "open: market://", "RateUs 100x100 alpha=0", "quit");
        // Quit must be the last thing printed, after the final show RateUs.
        Assert.EndsWith("quit\n", output);
    }

    [Fact]
    public void J19_PauseSlidesAndSaveAndExitLoadsTheMenu()
    {
        var output = new Game().Play("wait 1; tap PauseButton; wait 0.5; show SaveExit; tap PauseButton; wait 0.5; show SaveExit; "
            + "tap PauseButton; wait 0.5; tap SaveExit; wait 4", "Level1");
        // The first PauseButton tap slides SaveExit to y 100 and the second back to y 500. A third
        // opens it again, and SaveExit plays an ad and loads the menu.
        Game.InOrder(output, "SaveExit [SaveExit] 100x50 at (0, 100", "SaveExit [SaveExit] 100x50 at (0, 500", "ad: interstitial", "Map has been");
    }

    [Fact]
    public void J20_FiveTapsFreezeTheScreenUntilTheFadeEnds()
    {
        // Four taps leave the blocker at z 10, and the fifth plays the freezing sound and brings
        // it to z -50. After the waits it is back at 10, and five more taps freeze again.
        var output = new Game().Play("wait 1; tap FreezeBlocker 4; show FreezeBlocker; tap FreezeBlocker; show FreezeBlocker; wait 4.7; wait 2; show FreezeBlocker; tap FreezeBlocker 5", "MiniGame");
        Game.InOrder(output, "FreezeBlocker at (0, 0, 10)", "sound: freezing", "FreezeBlocker at (0, 0, -50)", "sound: freezing",
            "FreezeBlocker at (0, 0, 10)", "sound: freezing");
    }

    [Fact]
    public void J21_MiniGameFindsItemsSellsHighlightsAndCompletes()
    {
        // A hint marks an item with particles, and each hidden item found plays its sound. The
        // second hint leaves 40 coins, and after twelve seconds the level completes as level 2.
        var output = new Game().Play("wait 1; tap ShopButton; wait 0.5; tap UseHint; wait 0.5; show Items; tap Hidden1; tap Hidden2; "
            + "tap ShopButton; wait 0.5; tap UseHint; show Coins; wait 1; show Items; wait 12", "MiniGame");
        Game.InOrder(output, "sound: hintUsed", "particles at", "sound: itemFound", "sound: itemFound", "Coins \"40\"",
            "Line1 [line1] 80x80\n", "Line2 [line2] 80x80\n", "log: lastCompletedLevel = 2");
    }

    [Fact]
    public void J22_TutorialHandFadesAndADoubleTapFiresItsEvent()
    {
        // The hand blinks between alpha 0 and fully shown. One tap on DoubleTap leaves the
        // TutorialWindow inactive, and a double tap opens it.
        var output = new Game().Play("show Hand; wait 1.2; show Hand; tap DoubleTap; show TutorialWindow; tap DoubleTap 2; wait 1.2; show Tutorial", "Level1");
        Game.InOrder(output, "Tutorial has been", "Hand [hand] 80x80 alpha=0", "Hand [hand] 80x80\n", "? no active object TutorialWindow",
            "Hand [hand] 80x80 alpha=0", "TutorialWindow [TutorialWindow] 600x400\n");
    }

    [Fact]
    public void J23_SmallPartsRestrictFollowHideAndSwitch()
    {
        var game = new Game();
        // A drag of 600 to the right moves the map Scroll, and the viewport camera shows its fixed
        // rect.
        var output = game.Play("wait 2.5; tap Play; wait 1; show MapViewport; drag 100 -200 700 -200; show Scroll");
        Game.InOrder(output, "MapViewport camera rect=(0.11, 0.15) (0.78, 0.69)", "Scroll [map] 1600x600 at (300, 0");
        // In Level1, Back is at alpha 0, and tapping it prints that there is no destination.
        // KeypadCover then swaps which of the cover and the code keys is shown.
        output = game.Play("wait 1; show Back; tap Back; tap Right; wait 1; show Keypad; tap KeypadCover; show Keypad", "Level1");
        Game.InOrder(output, "Back [Back] 60x60 alpha=0 at", "console: destination is null", "CodeKey1 [CodeKey1] 80x80\n",
            "KeypadCover [KeypadCover] 400x100 at", "CodeKey1 [CodeKey1] 80x80 at", "KeypadCover [KeypadCover] 400x100\n");
    }
}
