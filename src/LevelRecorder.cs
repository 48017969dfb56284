/*
 * Keeps the highest completed level number in PlayerPrefs. Initialize sets the key to 0 if it is
 * missing and loads it into a field, which the property then updates together with PlayerPrefs.
 */
using UnityEngine;

public class LevelRecorder : MonoBehaviour, IInitialiazable
{
    string lastCompletedLevelString = "LastCompletedLevel";

    public static LevelRecorder Instance;

    int lastCompletedLevel;
    #region properties 
    public int LastCompletedLevel
    {
        get { return lastCompletedLevel; }
        set { PlayerPrefs.SetInt(lastCompletedLevelString, value); lastCompletedLevel = value; }
    }

    /// <summary>
    /// Only raises the record: with 3 stored, passing 2 leaves it at 3, and passing 5 stores 5.
    /// </summary>
    public void SetNewComletedLevel(int levelNumber)
    {
        if(LastCompletedLevel < levelNumber)
        {
            LastCompletedLevel = levelNumber;
        }
    }
    #endregion properties

    void IInitialiazable.Initialize()
    {
        Instance = this;
        if (!PlayerPrefs.HasKey(lastCompletedLevelString))
        {
            PlayerPrefs.SetInt(lastCompletedLevelString, 0);
        }

        lastCompletedLevel = PlayerPrefs.GetInt(lastCompletedLevelString);
    }

    [ContextMenu("SetLastCompletedLevelToZero")]
    public void SetLastCompletedLevelToZero()
    {
        LastCompletedLevel = 0;
    }
}
