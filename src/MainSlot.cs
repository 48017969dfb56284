/*
 * A slot that mirrors whichever spare is selected, drawing that spare's item at mainSlotSize, and
 * opens the spares bar when tapped.
 */
using System;
using UnityEngine;
using TouchScript.Gestures;

public class MainSlot : InventorySlot
{
    private InventorySlot reflectedSlot;
    private TapGesture gesture;

    /// <summary>
    /// A non-null slot must hold an item, since the setter reads its CurrentItem; null clears only
    /// the atlas.
    /// </summary>
    public InventorySlot ReflectedSlot { get { return reflectedSlot; }
        set
        {
            reflectedSlot = value;
            if (reflectedSlot != null)
            {
                thisSprite.atlas = reflectedSlot.CurrentItem.sprite.atlas;
                thisSprite.spriteName = reflectedSlot.CurrentItem.sprite.spriteName;
                thisSprite.width = (int)reflectedSlot.CurrentItem.mainSlotSize.x;
                thisSprite.height = (int)reflectedSlot.CurrentItem.mainSlotSize.y;
            }
            else
            {
                thisSprite.atlas = null;
            }
        } }

    #region initializing

    /// <summary>
    /// base.Initialize must run first because it caches the sprite this class draws to.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        gesture = GetComponent<TapGesture>();
        Subscriptions();
    }

    private void Subscriptions()
    {
        gesture.Tapped += Pressedhandler;
    }

    private void Pressedhandler(object sender, EventArgs e)
    {
        Inventory.Instance.MoveUpSpares();
    }
    #endregion initializing
}
