/*
 * A five-tap gesture triggers a freeze. Both alpha tweens on mainPart restart, the gesture object
 * moves to blockingColliderForward and stops listening, and the freezing sound plays at once and
 * again 4.7 seconds later. When the fade-in tween finishes, OnFreezeEnd re-subscribes the tap
 * handler and moves the object back to blockingColliderBehind.
 */
using UnityEngine;
using System.Collections.Generic;
using TouchScript.Gestures;
using EventHandler = System.EventHandler;
using System.Collections;

public class Freezer : MonoBehaviour, IInitialiazable
{
    public TapGesture gesture;

    private TweenAlpha fadeOut;
    private TweenAlpha fadeIn;

    public GameObject mainPart;
    public static Freezer Instance
    {
        get;
        private set;
    }

    public Vector3 blockingColliderBehind;
    public Vector3 blockingColliderForward;

    void IInitialiazable.Initialize()
    {
        this.gesture.NumberOfTapsRequired = 5;
        gesture.Tapped += OnFreezeHandler;

        // The order of TweenAlpha components on mainPart matters: index 0 is used as the fade-out
        // and index 1 as the fade-in, and fewer than two components throws here.
        fadeOut = mainPart.GetComponents<TweenAlpha>()[0];
        fadeIn = mainPart.GetComponents<TweenAlpha>()[1];

        Subscriptions();

        Instance = this;
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #region Actions

    private void Subscriptions()
    {
        fadeIn.AddOnFinished(() =>
        {
            OnFreezeEnd();
        });

        // LevelLoader.Instance must already exist when Initialize runs, or this subscription
        // throws.
        LevelLoader.Instance.onLevelUnloadEvent += Instance_onLevelUnloadEvent;
    }

    private void Instance_onLevelUnloadEvent(object sender, System.EventArgs e)
    {
        this.GetComponentInChildren<Collider2D>().enabled = false;
    }

    public void OnFreezeHandler(object sender, System.EventArgs args)
    {
        FadeOut();
        FadeIn();
        this.gesture.gameObject.transform.localPosition = this.blockingColliderForward;
        // Dropping the handler blocks repeated freezes while one is running, until OnFreezeEnd
        // adds it back after the fade-in ends.
        gesture.Tapped -= OnFreezeHandler;

        SoundsManager.Instance.Freezing();

        // The delayed sound runs on the CoroutineExecuter instance, not on this component.
        CoroutineExecuter.Instance.Execute(FreezeWithDelay(4.7f));
    }

    public void OnFreezeEnd()
    {
        this.gesture.Tapped += OnFreezeHandler;
        this.gesture.gameObject.transform.localPosition = this.blockingColliderBehind;
    }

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

    private IEnumerator FreezeWithDelay(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        SoundsManager.Instance.Freezing();
    }

    #endregion
}
