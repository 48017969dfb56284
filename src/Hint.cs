/*
 * Each hint keeps a current HintStep per location; Initialize pairs locations with startSteps by
 * index and puts backButton in place of null steps. SetActiveHint(true) follows location changes,
 * shows the step for the current location and turns on the shared HintEffect. While the hint is
 * active, puzzles added through IncludePuzzle switch the effect off when they open and back on
 * when they close. FinishHint hides every step, marks the hint used, detaches its handlers, lets
 * the manager choose the next hint, then raises onDisabled for the hints in disableOnFinish.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEvent = UnityEngine.Events.UnityEvent;

/// <summary>
/// Пара событий с шагами подсказки по каждой локации
/// </summary>
public class Hint : MonoBehaviour
{
    public HintsManager manager;

    [Space(10)]
    public List<Location> locations;

    [Space(10)]
    public List<HintStep> startSteps;

    [Space(10)]
    public List<HintStep> allSteps;

    [Space(10)]
    public List<Hint> disableOnFinish;

    [Space(10)]
    public Button.ButtonClickedEvent onHintActivated;

    [Space(10)]
    public bool isOptional;

    /// <summary>
    /// Both events start with an empty delegate, so they can be raised without a null check.
    /// </summary>
    public event System.EventHandler onEnabled = (a, b) => { };
    public event System.EventHandler onDisabled = (a, b) => { };

    [SerializeField]
    private bool isActive;
    [SerializeField]
    private bool isUsed;

    private HintEffect effect;

    /// <summary>
    /// isActive becomes true in SetActiveHint and false in FinishHint; the setter does nothing.
    /// </summary>
    public bool IsActive
    {
        get { return isActive; }
        private set
        {
        }
    }

    public bool IsUsed {
        get { return isUsed; }
        private set {
        }
    }

    private Vector3 backButtonPosition;
    private float backButtonRadius;

    private Dictionary<Location, HintStep> currentSteps;

    private List<BasePuzzle> tempPuzzles;

    private HintStep backButton;

    public void Initialize(Vector3 backButtonPosition, float backButtonRadius = 66, HintEffect hintEffect = null, HintStep backButton = null)
    {
        this.effect = hintEffect;
        this.backButtonPosition = backButtonPosition;
        this.backButtonRadius = backButtonRadius;
        this.backButton = backButton;

        currentSteps = new Dictionary<Location, HintStep>();

        tempPuzzles = new List<BasePuzzle>();

        // HintStep.Initialize returns early after its first run, so a step listed in both lists,
        // or shared between hints, is set up only once.
        foreach (HintStep step in allSteps)
            step.Initialize(hintEffect);

        foreach (HintStep step in startSteps)
            step.Initialize(hintEffect);

        // Dictionary.Add throws if the same location appears twice in the list.
        foreach (Location location in locations)
        {
            currentSteps.Add(location, null);
        }

        // locations[i] is paired with startSteps[i], so startSteps needs at least as many entries
        // as locations. Example: locations [A, B] with startSteps [s1, null] gives A to s1 and B
        // to backButton.
        for (int i = 0; i < locations.Count; i++)
        {
            if (!currentSteps.ContainsKey(locations[i]))
                currentSteps.Add(locations[i], startSteps[i]);
            else
                currentSteps[locations[i]] = startSteps[i];

            if (currentSteps[locations[i]] == null)
                currentSteps[locations[i]] = this.backButton;
        }

        Subscriptions();
    }

    public void SetStep(Location location, HintStep step)
    {
        // A null location means the location that is current now.
        if(location == null)
        {
            location = LocationsManager.Instance.CurrentLocation;
        }

        // The old step is hidden first; the location must already be a key, or the indexer throws.
        currentSteps[location].SetActiveStep(false);

        if (step != null)
            currentSteps[location] = step;
        else
        {
            currentSteps[location] = this.backButton;
        }

        // The new step is shown at once only if the hint is live and the player is in that
        // location; otherwise OnLocationChangeHandler shows it later.
        if (LocationsManager.Instance.CurrentLocation == location && IsActive)
        {
            currentSteps[location].SetActiveStep(true);
        }
    }

    public void IncludePuzzle(BasePuzzle puzzle)
    {
        // The puzzle is kept so that FinishHint can detach these handlers.
        tempPuzzles.Add(puzzle);

        puzzle.onEnablePuzzleEvent += EnablePuzzleHandler;
        puzzle.onDisablePuzzleEvent += DisablePuzzleHandler;
    }

    public void OnLocationChangeHandler(Location location)
    {
        // Every step is hidden first, then only the one for the new location is shown; a location
        // with no entry shows the back button.
        foreach (var kvp in currentSteps)
        {
            kvp.Value.SetActiveStep(false);
        }

        if (currentSteps.ContainsKey(location))
            currentSteps[location].SetActiveStep(true);
        else
            backButton.SetActiveStep(true);
    }

    public void Subscriptions()
    {
        onDisabled += OnDisableHandler;
    }

    private void OnDisableHandler(object sender, System.EventArgs e)
    {
        foreach (Hint hint in disableOnFinish)
            hint.SetActiveHint(false);
    }

    private void DisablePuzzleHandler(object sender, System.EventArgs e)
    {
        // The effect comes back when the puzzle closes, but only while this hint is active.
        if (isActive)
            effect.SetActiveEffect(true);
    }

    private void EnablePuzzleHandler(object sender, System.EventArgs e)
    {
        if (isActive)
            effect.SetActiveEffect(false);
    }

    public void SetActiveHint(bool value)
    {
        if (value)
        {
            // onHintActivated runs before isActive is set, and only the true branch does anything.
            onHintActivated.Invoke();
            isActive = true;
            // Pause removes this subscription before it calls back in here, so resuming does not
            // add the handler twice.
            LocationsManager.Instance.locationChanges += OnLocationChangeHandler;
            OnLocationChangeHandler(LocationsManager.Instance.CurrentLocation);
            onEnabled(this, null);
            effect.SetActiveEffect(true);
        }
    }

    public void FinishHint()
    {
        foreach (KeyValuePair<Location, HintStep> kvp in currentSteps)
        {
            kvp.Value.SetActiveStep(false);
        }

        isActive = false;

        isUsed = true;

        // The puzzles stay in tempPuzzles; removing a handler that is not attached does nothing.
        foreach (BasePuzzle puzzle in tempPuzzles)
        {
            try
            {
                puzzle.onEnablePuzzleEvent -= EnablePuzzleHandler;
            }
            catch
            {

            }

            try
            {
                puzzle.onDisablePuzzleEvent -= DisablePuzzleHandler;
            }
            catch
            {

            }

            if (puzzle is NumericPuzzle)
                (puzzle as NumericPuzzle).SetActiveEffets(false);
        }

        foreach (BasePuzzle puzzle in tempPuzzles)
        {
            try
            {
                puzzle.onEnablePuzzleEvent -= EnablePuzzleHandler;
            }
            catch
            {

            }

            try
            {
                puzzle.onDisablePuzzleEvent -= DisablePuzzleHandler;
            }
            catch
            {

            }

            if (puzzle is NumericPuzzle)
                (puzzle as NumericPuzzle).SetActiveEffets(false);
        }

        try
        {
            LocationsManager.Instance.locationChanges -= OnLocationChangeHandler;
        }
        catch
        {

        }

        // The manager is told before onDisabled is raised, so it turns off the effect and moves
        // its pointer before the disableOnFinish hints are handled.
        manager.FinishHint(this);

        onDisabled(this, null);
    }

    /// <summary>
    /// Pause(true) only stops following location changes. Pause(false) goes through
    /// SetActiveHint(true), which also invokes onHintActivated again and turns the effect back on.
    /// </summary>
    public void Pause(bool value)
    {
        try
        {
            LocationsManager.Instance.locationChanges -= OnLocationChangeHandler;
        }
        catch
        {

        }


        if (!value)
        {
            SetActiveHint(true);
        }
    }
}
