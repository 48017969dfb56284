/*
 * Shows one inventory item as an NGUI sprite and turns taps into actions. The first TapGesture
 * component selects the slot's item in Inventory, and the second opens ItemPresenter for it.
 * Initialize must run before CurrentItem is set, because the setter writes to the cached sprite.
 */
using System;
using UnityEngine;
using TouchScript.Gestures;

public class InventorySlot : MonoBehaviour, IInitialiazable
{ 
    protected TapGesture once;
    protected TapGesture twice;
    protected UISprite thisSprite;
    protected Collider2D this2DCollider;

    private Item itemInslot;


    #region properties

    /// <summary>
    /// Setting an item copies its atlas, sprite name and spare-slot size. Setting null clears only
    /// the atlas and leaves the name and size as they were.
    /// </summary>
    public virtual Item CurrentItem
    {
        get { return itemInslot; }
        set
        {
            itemInslot = value;
            if(value != null)
            {
                thisSprite.atlas = itemInslot.sprite.atlas;
                thisSprite.spriteName = itemInslot.sprite.spriteName;
                thisSprite.width = (int)itemInslot.spareSlotSize.x;
                thisSprite.height = (int)itemInslot.spareSlotSize.y;
            }
            else
            {
                thisSprite.atlas = null;
            }
        }
    }
    #endregion properties

    #region initializing
    public virtual void Initialize()
    {
        once = GetComponents<TapGesture>()[0];
        twice = GetComponents<TapGesture>()[1];
        thisSprite = GetComponent<UISprite>();
        this2DCollider = GetComponent<Collider2D>();
        RatioFixer.Instance.Adjust(transform, false);
        RatioFixer.Instance.Adjust(this2DCollider, true, false, true, false);
        Subscriptions();
    }

    private void Subscriptions()
    {
        once.Tapped += SelectItem;
        twice.Tapped += (sender, args) => { if (CurrentItem != null) ItemPresenter.Instance.ShowItem(CurrentItem); };
        AdvertiesmentManager.Instance.onAdjusting += Adjust;
    }

    private void Adjust(Vector2 size)
    {
        AdvertiesmentManager.Instance.Adjust(this2DCollider, size);
        AdvertiesmentManager.Instance.Adjust(transform, size);
    }
    #endregion initializing

    public void SelectItem(object sender, EventArgs args)
    {
        if (CurrentItem != null)
        {
            Inventory.Instance.SelectItem(this);
        }
    }

    /// <summary>
    /// Removing SelectItem first keeps it attached at most once, so repeated calls with true never
    /// make one tap select twice; false leaves taps unable to select.
    /// </summary>
    public void SetPickingAbility(bool value)
    {
        try
        {
            once.Tapped -= SelectItem;
        }
        catch { }
        if (value)
        {
            once.Tapped += SelectItem;
        }
    }

}
