/*
 * Owns the level's locations and moves between them. Initialize initializes every listed location,
 * deactivates all but the first, initializes child InteractableAreas and publishes Instance.
 * GoToLocation then hides currentLocation, shows the destination and raises locationChanges.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocationsManager : MonoBehaviour, IInitialiazable
{
    #region delegates

    public delegate void LocationChangeEvent(Location location);

    #endregion delegates

    #region locationChanges

    public event LocationChangeEvent locationChanges = delegate { };

    #endregion locationChanges

    [SerializeField]
    Location currentLocation;
    public List<Location> locations;

    #region properties
    public static LocationsManager Instance { get; private set; }
    public Location CurrentLocation { get { return currentLocation; } }
    #endregion properties

    [Space(10)]
    //Setting up in inspector
    public int levelNumber;

    bool isInitialiazed = false;

    void IInitialiazable.Initialize()
    {
        if (isInitialiazed)
        {
            return;
        }

        foreach (var location in locations)
        {
            location.Initialization();
            location.gameObject.SetActive(false);
        }
        // locations must have at least one entry. currentLocation is not set here; it comes from
        // the serialized field.
        locations[0].gameObject.SetActive(true);
        Instance = this;
        foreach(var area in GetComponentsInChildren<InteractableArea>())
        {
            ((IInitialiazable)area).Initialize();
        }

        isInitialiazed = true;
    }

    private void Subscriptions()
    {

    }

    #region locationMethods

    public void SetCurrentLocation(Location location)
    {
        currentLocation = location;
        locationChanges(location);
    }

    /// <summary>
    /// currentLocation must be non-null. The destination's GameObject is activated before
    /// SetActiveLocation because Initialize left it inactive and its fade plays on it.
    /// </summary>
    public void GoToLocation(Location destination)
    {
        currentLocation.SetActiveLocation(false);
        currentLocation = destination;
        destination.gameObject.SetActive(true);
        destination.SetActiveLocation(true);
        locationChanges(currentLocation);
        SoundsManager.Instance.GoToLocation();
    }

    #endregion locationMethods

    [ContextMenu("CompleteLevel")]
    public void CompleteLevel()
    {
        // Loads scene 0 with a 2 second fade delay and records levelNumber; the saved record only
        // ever goes up.
        LevelLoader.Instance.LoadLevel(0, 2f);
        LevelRecorder.Instance.SetNewComletedLevel(levelNumber);
    }

    void Update()
    {
    }
}
