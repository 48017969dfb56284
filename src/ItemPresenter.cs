/*
 * Shows a full-size picture of an item until the next press. Initialize takes the first two
 * TweenAlpha components as fadeOut and fadeIn, initializes and sizes every Item in items, and
 * publishes Instance. ShowItem plays fadeOut, fills the sprite and attaches ClosePresenterHandler
 * to updateEvent, which Update raises each frame. That handler plays fadeIn on the next press and
 * detaches itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemPresenter : MonoBehaviour, IInitialiazable
{
    private TweenAlpha fadeOut;
    private TweenAlpha fadeIn;

    public event EventHandler updateEvent = delegate { };

    private UISprite itemSprite;
    private UISprite backgoundBSprite;

    public List<Item> items;

    bool isInitialized = false;

    #region properties
    public static ItemPresenter Instance { get; private set; }
    #endregion properties

    void IInitialiazable.Initialize()
    {
        if (isInitialized)
        {
            return;
        }

        fadeOut = GetComponents<TweenAlpha>()[0];
        fadeIn = GetComponents<TweenAlpha>()[1];
        itemSprite = GetComponent<UISprite>();
        backgoundBSprite = GetComponentsInChildren<UISprite>()[0];
        // An exception from any item is only logged, the items after it are skipped, and Instance
        // is still set.
        try
        {
            foreach (var item in items)
            {
                ((IInitialiazable)item).Initialize();
                item.SetSize();
            }
        }
        catch(Exception e)
        {
            Debug.Log(e.Message);
        }
        Instance = this;
        isInitialized = true;
    }

    #region activeStatesChangeMethods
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

    public void ShowItem(UIAtlas atlas, string spriteName, Vector2 size)
    {
        FadeOut();
        itemSprite.atlas = atlas;
        itemSprite.spriteName = spriteName;
        itemSprite.width = (int)size.x;
        itemSprite.height = (int)size.y;
        updateEvent += ClosePresenterHandler;
    }

    public void ShowItem(Item item)
    {
        FadeOut();
        itemSprite.atlas = item.sprite.atlas;
        itemSprite.spriteName = item.sprite.spriteName;
        itemSprite.width = (int)item.presenterSize.x;
        itemSprite.height = (int)item.presenterSize.y;
        updateEvent += ClosePresenterHandler;
    }

    public void ClosePresenterHandler(object sender, EventArgs args)
    {
        // GetMouseButtonDown is true only in the frame the press begins, so a held button triggers
        // this once.
        if (Input.GetMouseButtonDown(0))
        {
            FadeIn();
            updateEvent -= ClosePresenterHandler;
        }
    }
    #endregion activeStatesChangeMethods

    void Update()
    {
        updateEvent(gameObject, null);
    }
}
