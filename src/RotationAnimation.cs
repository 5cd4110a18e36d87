/*
 * Spins this object about its local up axis at a random 65 to 75 degrees per second, starting
 * after an optional delay counted in real time. It keeps spinning until FinishAnimation is called,
 * which stops it and runs the callback registered through AnimationCompleted.
 */
using System;
using UnityEngine;

public class RotationAnimation : MonoBehaviour
{
    private float mDelay;
    private bool mStartedAnimation = false;
    private float mStartedAnimationTime;
    private float randomRotationValue;

    private event Action OnCompletedAnimation;

    public RotationAnimation StartAnimation(float delay = 0)
    {
        mStartedAnimation = true;
        mDelay = delay;
        mStartedAnimationTime = Time.realtimeSinceStartup;
        randomRotationValue = UnityEngine.Random.Range(65f, 75f);

        return this;
    }

    public void AnimationCompleted(Action doAction)
    {
        OnCompletedAnimation = null;
        OnCompletedAnimation = doAction;
    }

    public void FinishAnimation()
    {
        mStartedAnimation = false;
        mDelay = 0;

        if (OnCompletedAnimation != null)
        {
            OnCompletedAnimation();
        }
    }

    public void Update()
    {
        if(mStartedAnimation)
        {
            if (Time.realtimeSinceStartup - mStartedAnimationTime >= mDelay)
            {
                transform.Rotate(Vector3.up * randomRotationValue * Time.deltaTime);
            }
        }
    }
}
