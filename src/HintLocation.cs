using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Локация с точками, отображающими подсказку.
/// </summary>
public class HintLocation : MonoBehaviour
{
    public Location location;
    public HintStep[] steps;
}
