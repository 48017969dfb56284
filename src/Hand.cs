/*
 * Drives a sprite that fades out or in through two TweenAlpha components and moves by a
 * TweenPosition. Initialize caches the components and scales the sprite and both tween endpoints
 * once through RatioFixer. It then subscribes to AdvertiesmentManager, so the same values are
 * adjusted again on every onAdjusting signal.
 */
using UnityEngine;


public class Hand : MonoBehaviour, IInitialiazable
{
    UIBasicSprite sprite;
    TweenPosition tween;
    TweenAlpha fadeOut;
    TweenAlpha fadeIn;
    

    void IInitialiazable.Initialize()
    {
        this.sprite = GetComponent<UIBasicSprite>();
        this.tween = GetComponent<TweenPosition>();
        this.fadeOut = GetComponents<TweenAlpha>()[0];
        this.fadeIn = GetComponents<TweenAlpha>()[1];


        AdvertiesmentManager.Instance.onAdjusting += Adjust;
        RatioFixer.Instance.Adjust(sprite, false);
        RatioFixer.Instance.Adjust(ref tween.from, true, false);
        RatioFixer.Instance.Adjust(ref tween.to, true, false);
    }

    void Adjust(Vector2 size)
    {
        AdvertiesmentManager.Instance.Adjust(sprite, size);
        AdvertiesmentManager.Instance.Adjust(ref tween.from, size);
        AdvertiesmentManager.Instance.Adjust(ref tween.to, size);
    }



    public void SetActiveHand(bool value)
    {
        // True plays the fade-out tween and false plays the fade-in; each one restarts from its
        // beginning.
        if (value)
            FadeOut();
        else
            FadeIn();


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
   
}
