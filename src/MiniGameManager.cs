/*
 * Tracks the hidden objects of one level: each found item is removed from an unfound list, and
 * when the list empties the level is recorded as completed and another level is loaded. It also
 * serves the shop's hint feature by highlighting a random item that is neither found nor already
 * highlighted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MiniGameManager : MonoBehaviour, IInitialiazable
{
    public MiniGameItem[] items;

    [Space(10)]
    [Range(0, 20)]
    public int levelNumber;

    List<MiniGameItem> unFound;
    public static MiniGameManager Instance { get; private set; }

    bool isInitialiazed;

    public void HighlighRandomHandler(object sender, EventArgs args)
    {
        var notHighlighted = new List<MiniGameItem>();
        foreach (var item in items)
        {
            if (!item.IsFound && !item.IsHighlighted)
            {
                notHighlighted.Add(item);
            }
        }
        // Random.Range with ints excludes the upper bound, so with 3 candidates the index is 0, 1
        // or 2; CheckBuyingPossibility reports whether any candidate exists.
        notHighlighted[UnityEngine.Random.Range(0, notHighlighted.Count)].HighlightItem();
    }

    bool CheckBuyingPossibility()
    {
        foreach (var item in items)
        {
            if (!item.IsFound && !item.IsHighlighted)
            {
                return true;
            }
        }
        return false;
    }

    public void FindReport(MiniGameItem item)
    {
        // Each item reports once, since its collider is disabled on tap; with 3 items the third
        // report empties the list.
        unFound.Remove(item);
        if (unFound.Count < 1)
        {
            CompleteLevel();
        }
    }


    [ContextMenu("CompleteLevel")]
    public void CompleteLevel()
    {
        LevelLoader.Instance.LoadLevel(0, 8);
        LevelRecorder.Instance.SetNewComletedLevel(levelNumber);
    }

    void IInitialiazable.Initialize()
    {
        if (isInitialiazed)
        {
            return;
        }
        Shop.Instance.onUseHintClickedEvent += HighlighRandomHandler;
        Shop.Instance.checkDelegate = null;
        Shop.Instance.checkDelegate = CheckBuyingPossibility;
        foreach (var item in items)
        {
            ((IInitialiazable)item).Initialize();
        }
        unFound = new List<MiniGameItem>();
        unFound.AddRange(items);
        Instance = this;
        isInitialiazed = true;
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
