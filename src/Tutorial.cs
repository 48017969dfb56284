/*
 * Initializes the tutorial pieces in order: each Hand, the status window, the double-tap listener,
 * then the hint effect with the value 3000. The effect's transform is scaled once by RatioFixer
 * and again by AdvertiesmentManager on each onAdjusting.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour, IInitialiazable
{

    public List<Hand> hands;                
    public ShopWindow statusWindow;
    public DoubleTapListener doubleTapListener;
    public HintEffect effect;

    void IInitialiazable.Initialize()
    {
        foreach(var target in hands)
        {
            target.GetComponent<IInitialiazable>().Initialize();
        }

        statusWindow.Initialize();
        doubleTapListener.GetComponent<IInitialiazable>().Initialize();

        effect.Initialize(3000);

        AdvertiesmentManager.Instance.onAdjusting += Adjust;

        RatioFixer.Instance.Adjust(effect.transform, false);
    }


    void Adjust(Vector2 size)
    {
        AdvertiesmentManager.Instance.Adjust(effect.transform, size);
    }

    /// <summary>
    /// Editor context-menu action that rebuilds hands from every Hand found by
    /// GetComponentsInChildren on this object.
    /// </summary>
    [ContextMenu("Set hands")]
    public void SetHands()
    {
        hands = new List<Hand>();

        foreach(var target in GetComponentsInChildren<Hand>())
        {
            hands.Add(target);
        }
    }

}
