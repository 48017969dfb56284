/*
 * A step says where the shared hint effect should point. If no item is needed, or the needed item
 * is selected, the effect sits on the step itself. Otherwise it points into the inventory: at the
 * item's slot when spares are up, or at the main slot when they are down, with radius 44. It
 * follows spares moving up or down and item changes until the right item is selected. Each
 * SetActiveStep call first drops every inventory handler, so switching steps never leaves old
 * tracking behind.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Шаг отображения подсказки, содержит способы отображения и взятия необходимого предмета.
/// </summary>
public class HintStep : MonoBehaviour
{
    public Item requaredItem;
    private Inventory inventory;

    private bool isInitialiazed;
    private HintEffect hintEffect;

    [Space(10)]
    [Range(0, 333)]
    public float radius = 66;

    /// <summary>
    /// The effect passed in is used directly as the marker, and later calls do nothing.
    /// </summary>
    public void Initialize(HintEffect hintEffectPrefab = null)
    {
        if (isInitialiazed)
            return;

        hintEffect = hintEffectPrefab;

        inventory = Inventory.Instance;

        // A missing inventory is only logged, and setup goes on.
        if (inventory == null)
            Debug.Log("Inventory is null");

        AdvertiesmentManager.Instance.onAdjusting += Adjust;
        RatioFixer.Instance.Adjust(transform, false);

        isInitialiazed = true;
    }

    private void Adjust(Vector2 size)
    {
        AdvertiesmentManager.Instance.Adjust(transform, size);
    }

    public void SetActiveStep(bool value)
    {
        // Each removal has its own try, so one failure does not skip the rest;
        // SetActiveStep(false) only detaches and does not move the effect.
        try
        {
            inventory.onSparesUpEvent -= OnSparesUpHandler;
        }
        catch
        {

        }

        try
        {
            inventory.onSparesDownEvent -= OnSparesDownHandler;
        }
        catch
        {

        }

        try
        {
            inventory.itemChangesEvent -= OnItemSwitchedToWrong;
        }
        catch
        {

        }

        try
        {
            inventory.itemChangesEvent -= OnItemSwitched;
        }
        catch
        {

        }

        if (value)
            SetEffect();
    }

    public void SetEffect()
    {
        // The radius is reset from this step on every call; the inventory branch overrides it with
        // 44.
        hintEffect.Radius = radius;

        if (requaredItem == null || requaredItem == inventory.SelectedItem)
        {
            hintEffect.transform.localPosition = transform.localPosition;

            // Once the needed item is selected, the step watches for a switch to some other item.
            if (requaredItem != null)
                inventory.itemChangesEvent += OnItemSwitchedToWrong;
        }

        else if (requaredItem != inventory.SelectedItem)
        {
            if (inventory.IsSparesUp)
                hintEffect.transform.localPosition = inventory.ItemSlotPosition(requaredItem);
            else
                hintEffect.transform.localPosition = inventory.MainslotPosition();

            // The effect is shrunk to 44 to circle an inventory slot rather than a scene spot.
            hintEffect.Radius = 44;

            inventory.onSparesDownEvent += OnSparesDownHandler;
            inventory.onSparesUpEvent += OnSparesUpHandler;
            inventory.itemChangesEvent += OnItemSwitched;
        }
    }

    private void OnSparesUpHandler(object sender, System.EventArgs e)
    {
        hintEffect.transform.localPosition = inventory.ItemSlotPosition(requaredItem);
    }

    private void OnSparesDownHandler(object sender, System.EventArgs e)
    {
        hintEffect.transform.localPosition = inventory.MainslotPosition();
    }

    /// <summary>
    /// When the needed item is selected, inventory tracking is dropped and SetEffect runs again,
    /// now taking its first branch, which moves the effect onto the step. A null item is ignored.
    /// </summary>
    public void OnItemSwitched(Item item)
    {
        if (item != null)
        {
            if (item == requaredItem)
            {
                try
                {
                    inventory.itemChangesEvent -= OnItemSwitched;
                }
                catch
                {

                }

                try
                {
                    inventory.onSparesUpEvent -= OnSparesUpHandler;
                }
                catch
                {

                }

                try
                {
                    inventory.onSparesDownEvent -= OnSparesDownHandler;
                }
                catch
                {

                }

                SetEffect();
            }
        }
    }

    /// <summary>
    /// This reverses OnItemSwitched. Switching to a different non-null item clears the handlers,
    /// and SetEffect then points the effect back into the inventory.
    /// </summary>
    public void OnItemSwitchedToWrong(Item item)
    {
        if (item != null)
        {
            if (item != requaredItem)
            {
                inventory.itemChangesEvent -= OnItemSwitchedToWrong;

                try
                {
                    inventory.itemChangesEvent -= OnItemSwitched;
                }
                catch
                {

                }

                try
                {
                    inventory.onSparesUpEvent -= OnSparesUpHandler;
                }
                catch
                {

                }

                try
                {
                    inventory.onSparesDownEvent -= OnSparesDownHandler;
                }
                catch
                {

                }

                SetEffect();

            }
        }
    }

    /// <summary>
    /// This removes the spares handlers and the wrong-item handler.
    /// </summary>
    public void UnSubscribe()
    {
        try
        {
            inventory.onSparesUpEvent -= OnSparesUpHandler;
        }
        catch
        {

        }

        try
        {
            inventory.onSparesDownEvent -= OnSparesDownHandler;
        }
        catch
        {

        }

        try
        {
            inventory.itemChangesEvent -= OnItemSwitchedToWrong;
        }
        catch
        {

        }
    }
}
