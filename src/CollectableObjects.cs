/*
 * Lets a collectable platform object start its child rotation or path animation; each animation is
 * looked up once in Awake and skipped if missing. Collection hides the object but leaves its
 * status Activated.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CollectableObjects : PlatformObject
{
    RotationAnimation mRotationAnimation;
    PathAnimation mPathAnimation;

    private void Awake()
    {
        mRotationAnimation = GetComponentInChildren<RotationAnimation>();
        mPathAnimation = GetComponentInChildren<PathAnimation>();
    }

    public void StartRotateAnimation(float delay)
    {
        if (mRotationAnimation != null)
        {
            mRotationAnimation.StartAnimation(delay);
        }
    }

    public void StartPathAnimation(PlayerController playerController, float delay = 0f,System.Action doAction = null)
    {
        if (mPathAnimation != null)
        {
            // The optional callback is passed on as the completion action of the path animation
            // started for this player.
            mPathAnimation.StartAnimation(playerController, delay).AnimationCompleted(doAction);
        }
    }

    public void DisableObjectWhenPlayerCollected()
    {
        DisableObject();
        // Assigned after DisableObject, so this is the status the object keeps.
        ObjectStatus = ObjectStatus.Activated;
    }
}
