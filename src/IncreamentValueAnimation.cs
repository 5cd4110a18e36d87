/*
 * Counts a Text label up from 0 to an end value one step at a time, playing a coin sound on each
 * step, then runs one completion callback. StartAnimation resets the label and computes the step
 * interval. Update waits Delay seconds of real time, then PlayAnimation advances the count.
 * StopAnimation jumps straight to the end value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IncreamentValueAnimation : MonoBehaviour
{
    public float Delay;    

    private bool mFinishAnimation = false;
    private bool mStartAnimation = false;
    private bool mDelayTimeArrived = false;

    private float mStartAnimationTime;
    private float mStartLerpTime;
    private float mAnimationValue;

    private int mStartValue;
    private int mEndValue;
    private int mCurrentIncreaseValue;
    
    private float mCountIncreaseThreshold;
    private float mCountTime;
    private int mCurrentCoin;

    private Text mText;
    private SoundManager mSoundManager;

    private event Action OnCompletedAnimation;

    public IncreamentValueAnimation StartAnimation(int startValue, int endValue, SoundManager sndManager)
    {
        mText = GetComponent<Text>();
        mCurrentCoin = 0;
        mText.text = mCurrentCoin.ToString();

        mStartValue = startValue;
        mEndValue = endValue;
        mStartAnimation = true;
        mStartAnimationTime = Time.realtimeSinceStartup;

        mSoundManager = sndManager;

        // Delay serves twice: as the wait before counting and as the counting time split across
        // endValue steps. For example, Delay 1 with endValue 50 gives 0.02 s per step.
        mCountIncreaseThreshold = Delay / endValue;

        return this;
    }

    public void AnimationCompleted(Action doAction)
    {
        OnCompletedAnimation = null;
        OnCompletedAnimation = doAction;
    }

    public void Update()
    {
        if (mStartAnimation)
        {
            // For Delay
            if (Time.realtimeSinceStartup - mStartAnimationTime >= this.Delay)
            {
                // The start times are stamped only once, on the first frame after the delay has
                // passed.
                if (!mDelayTimeArrived)
                {
                    mDelayTimeArrived = true;
                    mCountTime = Time.realtimeSinceStartup;
                    mStartLerpTime = Time.realtimeSinceStartup;
                }
            }

            if (mDelayTimeArrived) //When Delay Is Up Or Null
            {
                PlayAnimation();
            }
        }
    }

    

    private void PlayAnimation()
    {
        // At most one step happens per frame. At 60 fps each 0.02 s step waits two frames, so 50
        // steps take about 1.7 s.
        if (Time.realtimeSinceStartup > mCountTime + mCountIncreaseThreshold)
        {
            mSoundManager.PlayCoinCounter();
            mCurrentCoin++;
            mCountTime = Time.realtimeSinceStartup;
            mText.text = mCurrentCoin.ToString();

            if(mCurrentCoin >= mEndValue)
            {
                mText.text = mEndValue.ToString();
                FinishAnimation();
            }
        }
    }

    public void StopAnimation()
    {
        // Text is fetched again here because StopAnimation does not depend on StartAnimation
        // having run.
        mText = GetComponent<Text>();
        mText.text = mEndValue.ToString();
        FinishAnimation();
    }

    private void FinishAnimation()
    {
        mFinishAnimation = true;
        mStartAnimation = false;
        mDelayTimeArrived = false;
        mAnimationValue = 0;
        mStartLerpTime = 0;

        if (OnCompletedAnimation != null)
        {
            OnCompletedAnimation();
        }
    }
}
