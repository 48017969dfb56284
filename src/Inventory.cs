/*
 * Runs the item bar: a main slot that shows the selected item and a row of spare slots that slides
 * up and down with position tweens. Initialize must run before any other call; it caches the
 * button collider and the first two child TweenPosition components, wires tween and tap callbacks,
 * publishes Instance and initializes every slot. Each frame Update raises the private updateEvent.
 * Once the up tween finishes, handlers are attached to that event which close the bar on a press
 * outside the spares or after downTime seconds, and MoveDownSpares detaches them. Hint methods
 * keep a HintEffect pointed at the main slot or at the spare holding a required item.
 */
using System;
using UnityEngine;

public class Inventory : MonoBehaviour, IInitialiazable
{
    #region vars

    private TweenPosition upSpares;
    private TweenPosition downSpares;
    public MainSlot mainSlot;
    public InventorySlot[] spares;

    /// <summary>
    /// Seconds the bar stays up before DownHandler closes it; the count restarts each time the bar
    /// goes down.
    /// </summary>
    public float downTime = 10f;    //Default is 10

    private Collider2D inventoryButtonCollider;
    public GameObject inventoryButton;
    /// <summary>
    /// Becomes true as soon as the up tween starts, but false only when the down tween finishes, so
    /// it stays true while the bar slides down.
    /// </summary>
    private bool sparesUp;

    private HintEffect effect;
    private Item requaredItem;

    /// <summary>
    /// Events start with an empty delegate so they can be raised without a null check.
    /// </summary>
    public event ItemChanges itemChangesEvent = delegate { };
    public event ItemChanges itemUsedEvent = delegate { };
    private event EventHandler updateEvent = delegate { };
    private float effectRadius = 55f;

    public Item SelectedItem { get; private set; }
    public delegate void InventorySwitchState(HintEffect effect, float radius);

    bool isInitialiazed = false;

    #region ItemActionAfterClickVars
    private Vector2 touchPoint;
    private Collider2D tempCollider;
    /// <summary>
    /// Seconds accumulated by DownHandler while the bar is up; MoveDownSpares resets it to 0.
    /// </summary>
    private float counter = 0;

    #endregion ItemActionAfterClickVars

    #endregion vars

    public delegate void ItemChanges(Item item);

    #region events
    public event EventHandler onSparesDownEvent = delegate { };
    public event EventHandler onSparesUpEvent = delegate { };
    #endregion events

    #region properties
    public static Inventory Instance { get; private set; }

    public bool IsSparesUp { get { return sparesUp; } }
    #endregion properties


    void IInitialiazable.Initialize()
    {
        // Repeated calls return here, so subscriptions and slot setup happen once.
        if (isInitialiazed)
        {
            return;
        }
        inventoryButtonCollider = inventoryButton.GetComponent<Collider2D>();
        // Relies on child order: the first TweenPosition found slides the bar up and the second
        // slides it down; MoveUpSparesConstantly uses a third.
        upSpares = GetComponentsInChildren<TweenPosition>()[0];
        downSpares = GetComponentsInChildren<TweenPosition>()[1];
        Subscriptions();
        Instance = this;
        mainSlot.Initialize();
        foreach(var slot in spares)
        {
            slot.Initialize();
        }

        RatioFixer.Instance.Adjust(inventoryButtonCollider, false, true);

        isInitialiazed = true;
    }

    void Update()
    {
        updateEvent(gameObject, null);
    }

    private void Subscriptions()
    {

        // The bar only counts as down, and the button only accepts taps again, once the down tween
        // has finished.
        downSpares.onFinished.Add(new EventDelegate(() => 
        {
            inventoryButtonCollider.enabled = true;
            sparesUp = false;
            inventoryButton.GetComponent<Collider2D>().enabled = true;
        }));
        // Spare colliders and the auto-close handlers are turned on only after the up tween ends,
        // so taps on spares mid-slide are ignored.
        upSpares.onFinished.Add(new EventDelegate(() => 
        {
            inventoryButtonCollider.enabled = true;
            SetActiveSparesColliders(true);
            inventoryButton.GetComponent<Collider2D>().enabled = true;
            updateEvent += DownOnClickHandler;
            updateEvent += DownHandler;
        }));
        inventoryButton.GetComponent<TouchScript.Gestures.TapGesture>().Tapped += InventoryButtonPressedHandler;
        
        LevelLoader.Instance.onLevelUnloadEvent += OnLevelLoadHandler;

        AdvertiesmentManager.Instance.onAdjusting += Adjust;
    }

    /// <summary>
    /// Passes the size from AdvertiesmentManager's onAdjusting event back to it for the button's
    /// collider, transform and widget.
    /// </summary>
    private void Adjust(Vector2 size)
    {
        AdvertiesmentManager.Instance.Adjust(inventoryButtonCollider, size);
        AdvertiesmentManager.Instance.Adjust(inventoryButton.transform, size);
        AdvertiesmentManager.Instance.Adjust(inventoryButton.GetComponent<UIWidget>(), size);
    }

    /// <summary>
    /// Runs when a level unloads and disables the spare, button and main slot colliders, so the
    /// inventory takes no taps during loading.
    /// </summary>
    private void OnLevelLoadHandler(object sender, EventArgs e)
    {
        SetActiveSparesColliders(false);
        inventoryButtonCollider.enabled = false;
        mainSlot.GetComponent<Collider2D>().enabled = false;
    }

    /// <summary>
    /// Toggles on sparesUp. Both move methods disable the button collider until their tween ends,
    /// so a tap cannot arrive mid-slide.
    /// </summary>
    private void InventoryButtonPressedHandler(object sender, EventArgs e)
    {
        if (!sparesUp)
        {
            MoveUpSpares();
        }
        else
        {
            MoveDownSpares();
        }
    }

    #region sparesMovingMethods

    /// <summary>
    /// Does nothing if the bar is already up. Plays the up tween and the button's first TweenAlpha,
    /// and disables the button until the tween's finish callback re-enables it. onSparesUpEvent is
    /// raised at once, before the slide ends.
    /// </summary>
    public void MoveUpSpares()
    {
        if (!sparesUp)
        {
            upSpares.ResetToBeginning();
            upSpares.PlayForward();
            inventoryButton.GetComponents<TweenAlpha>()[0].ResetToBeginning();
            inventoryButton.GetComponents<TweenAlpha>()[0].PlayForward();
            sparesUp = true;
            inventoryButton.GetComponent<Collider2D>().enabled = false;
            onSparesUpEvent(this, null);
        }
    }

    /// <summary>
    /// Same as MoveUpSpares but plays the third child TweenPosition. Subscriptions adds no finish
    /// callback to that tween, so this path does not re-enable the button or spare colliders or
    /// attach the click and timer closers.
    /// </summary>
    public void MoveUpSparesConstantly()
    {
        if (!sparesUp)
        {
            GetComponentsInChildren<TweenPosition>()[2].ResetToBeginning();
            GetComponentsInChildren<TweenPosition>()[2].PlayForward();
            inventoryButton.GetComponents<TweenAlpha>()[0].ResetToBeginning();
            inventoryButton.GetComponents<TweenAlpha>()[0].PlayForward();
            sparesUp = true;
            inventoryButton.GetComponent<Collider2D>().enabled = false;
            onSparesUpEvent(this, null);
        }
    }

    /// <summary>
    /// Acts only while sparesUp is true. Spare colliders go off at once, the auto-close handlers
    /// are detached and the timer is reset. sparesUp stays true until the down tween's finish
    /// callback clears it.
    /// </summary>
    public void MoveDownSpares()
    {
        if(sparesUp)
        { 
            downSpares.ResetToBeginning();
            downSpares.PlayForward();

            SetActiveSparesColliders(false);
            inventoryButton.GetComponents<TweenAlpha>()[1].ResetToBeginning();
            inventoryButton.GetComponents<TweenAlpha>()[1].PlayForward();
            inventoryButton.GetComponent<Collider2D>().enabled = false;
            updateEvent -= DownOnClickHandler;
            updateEvent -= DownHandler;
            counter = 0;

            onSparesDownEvent(this, null);
        }
    }

    #endregion sparesMovingMethods

    private void SetActiveSparesColliders(bool value)
    {
        foreach(var slot in spares)
        {
            slot.GetComponent<Collider2D>().enabled = value;
        }
    }

    private void DownOnClickHandler(object sender, EventArgs args)
    {
        // GetMouseButton is true on every frame the button is held. The press point is hit-tested
        // in world space; a hit on a spare keeps the bar up, while any other hit or no hit at all
        // closes it.
        if (Input.GetMouseButton(0))
        {
            touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            tempCollider = Physics2D.OverlapPoint(touchPoint);

            foreach (var slot in spares)
            {
                if(tempCollider == slot.GetComponent<Collider2D>())
                {
                    return;
                }
            }
            MoveDownSpares();
        }
    }

    /// <summary>
    /// Adds each frame's duration. With downTime 10 at 60 frames per second, the bar closes after
    /// about 600 frames up, whatever the player does meanwhile.
    /// </summary>
    private void DownHandler(object sender, EventArgs args)
    {
        counter += Time.deltaTime;

        if (counter > downTime)
        {
            MoveDownSpares();
            counter = 0;
        }
    }

    #region itemActionMethods

    /// <summary>
    /// Stores the item in the first empty spare. If every spare is full, the item is stored
    /// nowhere, but the presenter still shows it and the sound still plays.
    /// </summary>
    public void PickUpItem(Item item)   
    {
        foreach(var slot in spares)
        {
            if(slot.CurrentItem == null)
            {
                slot.CurrentItem = item;
                break;
            }
        }

        ItemPresenter.Instance.ShowItem(item);
        SoundsManager.Instance.ItemFinding();
    }

    /// <summary>
    /// Uses the same placement rule as PickUpItem but does not open ItemPresenter.
    /// </summary>
    public void PickUpItemWithOutPresenter(Item item)
    {
        foreach (var slot in spares)
        {
            if (slot.CurrentItem == null)
            {
                slot.CurrentItem = item;
                break;
            }
        }
        SoundsManager.Instance.ItemFinding();
    }

    /// <summary>
    /// Requires a selection, so ReflectedSlot must be non-null. Empties that spare, clears the main
    /// slot display and raises itemChangesEvent with null.
    /// </summary>
    public void UseAndDestroyItem()
    {
        mainSlot.ReflectedSlot.CurrentItem = null;
        mainSlot.ReflectedSlot = null;
        SelectedItem = null;
        itemChangesEvent(null);
    }

    /// <summary>
    /// Setting ReflectedSlot redraws the main slot from the slot's item, so the slot must hold one;
    /// InventorySlot.SelectItem checks this before calling.
    /// </summary>
    public void SelectItem(InventorySlot slot)
    {
        mainSlot.ReflectedSlot = slot;
        SelectedItem = mainSlot.ReflectedSlot.CurrentItem;
        itemChangesEvent(SelectedItem);
        SoundsManager.Instance.ChoseItem();
    }

    
    #endregion itemActionMethods

    #region hintMethodsAndHandlers

    /// <summary>
    /// Stores the effect, radius and required item even when value is false, and the bar handlers
    /// below reuse them. If the bar is up and no spare holds the item, the effect is switched on
    /// without new properties.
    /// </summary>
    public void SetActiveHint(bool value, HintEffect effect, Item item, float radius = 55f)
    {
        this.effect = effect;
        effectRadius = radius;
        requaredItem = item;

        if (value)
        {
            if (!sparesUp)
            {
                // When the spares are down the hint targets the main slot, otherwise it targets the
                // spare holding the required item. The handlers below swap this target when the
                // bar moves.
                effect.SetEffectProperties(mainSlot.transform.localPosition, effectRadius, 3000);
            }
            else
            {
                foreach (var slot in spares)
                {
                    if (slot.CurrentItem == requaredItem)
                    {
                        effect.SetEffectProperties(slot.transform.localPosition, effectRadius, 3000);
                        break;
                    }
                }
            }
            effect.SetActiveEffect(true);

            onSparesDownEvent += OnSparesDonwHandler;
            onSparesUpEvent += OnSparesUpHandler;
        }
        else
        {
            onSparesDownEvent = delegate { };
            onSparesUpEvent = delegate { };
        }
    }

    /// <summary>
    /// Moves the hint target to the main slot as soon as the bar starts going down.
    /// </summary>
    private void OnSparesDonwHandler(object sender, EventArgs args)
    {
        effect.SetEffectProperties(mainSlot.transform.localPosition, effectRadius, 3000);
    }

    /// <summary>
    /// Retargets the hint to the spare holding requaredItem; if no spare holds it, the target is
    /// left unchanged.
    /// </summary>
    private void OnSparesUpHandler(object sender, EventArgs args)
    {
        foreach (var slot in spares)
        {
            if (slot.CurrentItem == requaredItem)
            {
                effect.SetEffectProperties(slot.transform.localPosition, effectRadius, 3000);
                break;
            }
        }
    }

    /// <summary>
    /// Only relays the item to itemUsedEvent listeners.
    /// </summary>
    public void ItemUsed(Item item)
    {
        itemUsedEvent(item);
    }

    #endregion hintMethodsAndHandlers

    #region sparesPositionMethods
    /// <summary>
    /// Returns the first matching spare's local position, or Vector3.zero if no spare matches.
    /// Passing null matches the first empty spare.
    /// </summary>
    public Vector3 ItemSlotPosition(Item item)
    {
        foreach (var slot in spares)
        {
            if (slot.CurrentItem == item)
            {
                return slot.transform.localPosition;
            }
        }
        return Vector3.zero;
    }


    public Vector3 MainslotPosition()
    {
        return mainSlot.transform.localPosition;
    }
    #endregion sparesPositionMethods

    #region other

    /// <summary>
    /// Compares references across spares only, not the main slot. Contains(null) is true whenever
    /// any spare is empty.
    /// </summary>
    public bool Contains(Item item)
    {
        foreach(var i in spares)
        {
            if (i.CurrentItem == item)
            {
                return true;
            }
        }
        return false;
    }
    #endregion
}
