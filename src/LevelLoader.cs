/*
 * Shows a loading screen with a progress bar and switches scenes. LoadLevel activates the screen,
 * raises onLevelUnloadEvent and plays the fade tween after the given delay. When the fade
 * finishes, it runs LoadAsyncWithDelay through CoroutineExecuter. That coroutine fills the bar
 * over three seconds, calls AdvertiesmentManager.OnSceneUnloaded and starts the async scene load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour, IInitialiazable
{
    public TweenAlpha fadeOut;
    UISlider bar;
    [Space(5)]
    public bool setActiveAfterStart = false;

    bool isInitialiazed = false;

    #region properties
    public static LevelLoader Instance { get; private set; }

    #endregion properties

    #region events

    public event EventHandler onLevelUnloadEvent;

    #endregion events

    void IInitialiazable.Initialize()
    {
        if (isInitialiazed)
        {
            return;
        }
        bar = GetComponentInChildren<UISlider>();
        gameObject.SetActive(setActiveAfterStart);
        Subscriptions();
        Instance = this;
        isInitialiazed = true;
    }

    private void Subscriptions()
    {
        AdvertiesmentManager.Instance.onAdjusting += Adjust;
    }

    private void Adjust(Vector2 size)
    {
        // Multiplies the bar's x scale by size.x and resets y and z to 1.
        bar.transform.localScale = new Vector3(bar.transform.localScale.x * size.x, 1, 1);
    }

    public void FadeOut()
    {
        fadeOut.ResetToBeginning();
        fadeOut.PlayForward();
    }

    public void LoadLevel(int levelIndex = 0, float fadeOutDelay = 0)
    {
        gameObject.SetActive(true);

        onLevelUnloadEvent(this, null);
        
        fadeOut.delay = fadeOutDelay; 
        FadeOut();

        fadeOut.AddOnFinished(new EventDelegate.Callback(() =>
        {
            CoroutineExecuter.Instance.Execute(LoadAsyncWithDelay(levelIndex, 3));
        }));
    }
    
    IEnumerator LoadAsyncWithInterstitial(int levelIndex, float loadTime)
    {
        var time = 0f;
        while (time < loadTime)
        {
            yield return null;

            bar.value = time / loadTime;
            time += Time.deltaTime;
        }

        SceneManager.LoadSceneAsync(levelIndex);
    }

    /// <summary>
    /// The bar shows elapsed time over loadTime before each frame's wait; with loadTime 3, it reads
    /// 0.5 after 1.5 seconds. The loop ends once time reaches loadTime, so the last value set is
    /// just under 1.
    /// </summary>
    IEnumerator LoadAsyncWithDelay(int levelIndex, float loadTime)
    {
        var time = 0f;
        while (time < loadTime)
        {
            bar.value = time / loadTime;
            yield return null;

            time += Time.deltaTime;
        }
        AdvertiesmentManager.Instance.OnSceneUnloaded();
        SceneManager.LoadSceneAsync(levelIndex);
    }

    /// <summary>
    /// Drives the bar from the load operation's progress instead of a timer, updating after each
    /// frame's wait until the load is done.
    /// </summary>
    IEnumerator LoadAsyncWithOutInterstitial(int levelIndex)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(levelIndex);
        while (!operation.isDone)
        {
            yield return null;
            bar.value = operation.progress;
        }
    }
}
