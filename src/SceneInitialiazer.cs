/*
 * Initializes the scene's managers in a fixed order when the scene starts, calling each listed
 * object's IInitialiazable and logging success or failure to the console. A failure is caught and
 * logged, so later objects still initialize. The context-menu methods rebuild the list from child
 * components for the mini-game, main-game and main-menu scenes; the order matters because later
 * objects read earlier singletons in their own Initialize, for example Shop and SaveAndExit use
 * RatioFixer, LevelLoader and the advertisement manager.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class SceneInitialiazer : MonoBehaviour {
    public List<GameObject> initializationSquence;
    public List<string> miniGameSequenceFinder;
    public List<string> mainGameSequenceFinder;

	void Start () {
        foreach (GameObject target in initializationSquence) {
            // The first IInitialiazable on the object is used; an object without one yields null,
            // and the resulting exception is caught and logged below.
            IInitialiazable initializable = target.GetComponent<IInitialiazable>();
            try {
                initializable.Initialize();
                // Console must be initialized first, since every log line here goes through
                // Console.Instance.
                Console.Instance.WriteLine(target.name + " has been initialiazed.");
            }catch(System.Exception ex) {
                Console.Instance.WriteLine(target.name + " has not been initialiazed.");
                Console.Instance.WriteLine(ex.Message);
            }
        }
	}

    [ContextMenu("Fill minigame sequence")]
    public void FillMiniGameSequence() {
        initializationSquence = new List<GameObject>();
        Type[] sequence = new Type[] { typeof(Console), typeof(LevelRecorder), typeof(RatioFixer), typeof(CoroutineExecuter),
            typeof(AdvertiesmentManager), typeof(Purchaser), typeof(LevelLoader), typeof(Shop), typeof(SaveAndExit), typeof(Freezer),
            typeof(MiniGameManager), typeof(SoundsManager) };
        foreach (Type type in sequence) {
            // Inactive children are searched too; a type absent from the hierarchy makes
            // GetComponentInChildren return null and this line throws.
            initializationSquence.Add(GetComponentInChildren(type, true).gameObject);
        }
    }

    [ContextMenu("Fill maingame sequence")]
    public void FillMainGameSequence() {
        initializationSquence = new List<GameObject>();
        Type[] sequence = new Type[] { typeof(Console), typeof(LevelRecorder), typeof(RatioFixer), typeof(CoroutineExecuter), typeof(AdvertiesmentManager),
            typeof(Purchaser), typeof(LevelLoader), typeof(LocationsManager), typeof(ItemPresenter), typeof(Shop), typeof(SaveAndExit), typeof(Inventory),
            typeof(HintsManager), typeof(SoundsManager)
        };
        foreach (Type type in sequence) {
            initializationSquence.Add(GetComponentInChildren(type, true).gameObject);
        }
        // Puzzles and move buttons are appended after all managers, so their Initialize can rely
        // on every manager being ready.
        foreach (Component c in GetComponentsInChildren(typeof(BasePuzzle), true)) {
            initializationSquence.Add(c.gameObject);
        }
        foreach (Component c in GetComponentsInChildren(typeof(MoveButton), true)) {
            initializationSquence.Add(c.gameObject);
        }
    }

    [ContextMenu("Fill main menu")]
    public void FillMainMenuSequence() {
        initializationSquence = new List<GameObject>();
        // SoundsManager precedes SoundButton, whose Initialize reads
        // SoundsManager.Instance.SoundsActive.
        Type[] sequence = new Type[] { typeof(Console), typeof(LevelRecorder), typeof(RatioFixer), typeof(CoroutineExecuter),
            typeof(SoundsManager), typeof(RateUs), typeof(MainMenu), typeof(AdvertiesmentManager), typeof(LevelLoader), typeof(Purchaser),
            typeof(Map), typeof(SoundButton)
        };
        foreach (Type type in sequence) {
            initializationSquence.Add(GetComponentInChildren(type, true).gameObject);
        }
    }
}
