/*
 * Fades a CanvasGroup in or out after an optional delay, then runs one completion callback.
 * StartAnimation picks the start and end alpha from FadeType and arms the timer. Update waits
 * until Delay seconds of real time have passed, then PlayAnimation steps alpha each frame until
 * FinishAnimation stops the fade and fires the callback. The delay uses unscaled time, while the
 * fade uses Time.deltaTime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FadeInOut : BrateNixBehaviour
{
    public FadeType FadeType;
    public float Delay;
    public float AnimationSpeed;

    private bool mFinishAnimation = false;
    private bool mStartAnimation = false;
    private bool mDelayTimeArrived = false;
    private float mAnimationValue;
    private float mStartAnimationTime;
    private float mCurrentStartAnimationValue;
    private float mCurrentEndAnimationValue;

    private event Action OnCompletedAnimation;

    public FadeInOut StartAnimation()
    {
        if (FadeType == FadeType.FadeIn) // For Fade In Animations
        {
            StartFadeIn();
        }
        else if (FadeType == FadeType.FadeOut) // For Fade Out Animations
        {
            StartFadeOut();
        }

        mAnimationValue = 0;
        mStartAnimation = true;
        mStartAnimationTime = Time.realtimeSinceStartup;

        return this;
    }

    /// <summary>
    /// Plain assignment replaces any earlier callback, so only the last handler registered runs.
    /// </summary>
    public void AnimationCompleted(Action doAction)
    {
        OnCompletedAnimation = null;
        OnCompletedAnimation = doAction;
    }

    public void FinishAnimation()
    {
        mFinishAnimation = true;
        mStartAnimation = false;
        mDelayTimeArrived = false;
        mAnimationValue = 0;

        if (OnCompletedAnimation != null)
        {
            OnCompletedAnimation();
        }
    }

    private void StartFadeIn()
    {
        this.CanvasGroup.alpha = 0;
        mCurrentStartAnimationValue = 0;
        mCurrentEndAnimationValue = 1;
    }

    private void StartFadeOut()
    {
        this.CanvasGroup.alpha = 1;
        mCurrentStartAnimationValue = 1;
        mCurrentEndAnimationValue = 0;
    }

    public void Update()
    {
        if (mStartAnimation)
        {
            //For Delay
            if (Time.realtimeSinceStartup - mStartAnimationTime >= this.Delay)
            {
                mDelayTimeArrived = true;
            }

            if (mDelayTimeArrived) //When Delay Is Up Or Null
            {
                PlayAnimation();
            }
        }
    }

    private void PlayAnimation()
    {
        // mAnimationValue is the total distance moved so far. MoveTowards always measures from the
        // fixed start value, so alpha equals the start plus that distance, capped at the end. With
        // AnimationSpeed 2, a fade-in reaches alpha 0.5 after 0.25 s.
        mAnimationValue += Time.deltaTime * this.AnimationSpeed;
        this.CanvasGroup.alpha = Mathf.MoveTowards(mCurrentStartAnimationValue,
                                                    mCurrentEndAnimationValue,
                                                    mAnimationValue);

        // Within 0.05 of the target, alpha is snapped to the exact end value before the fade
        // finishes and the callback runs.
        if (Mathf.Abs(this.CanvasGroup.alpha - mCurrentEndAnimationValue) < 0.05)
        {
            this.CanvasGroup.alpha = mCurrentEndAnimationValue;
            FinishAnimation();
        }
    }
}
