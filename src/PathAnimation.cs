/*
 * Moves this object in a straight line toward a target tied to the player's magnet boost: the
 * magnet transform while the magnet is active, otherwise the default transform. StartAnimation
 * records the start point and the player controller. Update re-reads the target every frame, waits
 * out the delay in real time, and calls FinishAnimation once the object is within 0.1 units.
 */
using System;
using UnityEngine;

public class PathAnimation : MonoBehaviour
{
    private float mDelay;

    private bool mStartedAnimation = false;
    private float mStartedAnimationTime;

    private Vector3 mStartPosition;
    private Vector3 mEndPosition;
    private float mTime;

    private PlayerController mPlayerController;

    private event Action OnCompletedAnimation;

    public PathAnimation StartAnimation(PlayerController playerController, float delay = 0)
    {
        mStartedAnimation = true;
        mDelay = delay;
        mStartedAnimationTime = Time.realtimeSinceStartup;
        mStartPosition = transform.position;
        mPlayerController = playerController;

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
        mTime = 0;

        if (OnCompletedAnimation != null)
        {
            OnCompletedAnimation();
        }
    }

    public void Update()
    {
        if (mStartedAnimation)
        {
            if (mPlayerController.BoostMagnet.MagnetActive)
            {
                mEndPosition = mPlayerController.BoostMagnet.MagnetTransform.position;
            }
            else
            {
                mEndPosition = mPlayerController.BoostMagnet.DefaultTransform.position;
            }

            if (Time.realtimeSinceStartup - mStartedAnimationTime >= mDelay)
            {
                // mTime is the distance travelled, growing 50 units per second of scaled time and
                // measured from the fixed start point. A target 10 units away is reached in about
                // 0.2 s; if the target moves, the line simply re-aims from the start.
                mTime += Time.deltaTime * 50;
                this.transform.position = Vector3.MoveTowards(mStartPosition, mEndPosition, mTime);
                
                if (Vector3.Distance(transform.position, mEndPosition) < 0.1f)
                {
                    FinishAnimation();
                }
            }
        }
    }
}
