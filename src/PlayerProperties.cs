/*
 * Mutable bag of tuning values and runtime flags shared between PlayerController and the player
 * states. PlayerController rebuilds it with InitializeProperties on start and on every restart, so
 * values set only during play, such as Distance, CurrentRunSpeed or IsLaneChanging, return to
 * their defaults each time.
 */
using System;
using UnityEngine;

public class PlayerProperties
{
    public float MinimumRunSpeed { get; set; }
    public float MaximumRunSpeed { get; set; }
    public float CurrentRunSpeed { get; set; }
    public float FlySpeed { get; set; }
    public float RunSpeedIncreaseRate { get; set; }
    public float RotateSpeedMultiplier { get; set; }

    public float JumpSpeed { get; set; }
    public float Gravity { get; set; }
    public float SlideDuration { get; set; }
    public TimeSpan CurrentPlayedTime { get; set; }
    public TimeSpan BestPlayedTime { get; set; }
    public TimeSpan TotalPlayedTime { get; set; }

    public bool IsStartingFly { get; set; }
    public bool IsFly { get; set; }
    public bool IsJumping { get; set; }
    public bool Inflight { get; set; }
    public bool IsSliding { get; set; }
    public bool IsGrowUp { get; set; }
    public bool IsLaneChanging { get; set; }
    public bool CanMove { get; set; }
    public bool IsImmune { get; set; }
    public bool IsDeading { get; set; }
    public bool isHasShield { get; set; }

    /// <summary>
    /// Changed one step at a time by ChangeLaneState.
    /// </summary>
    public PlayerLane CurrentLane { get; set; }
    public PlayerLane TargetLane { get; set; }
    public PathRotationType PathRotationType { get; set; }
    /// <summary>
    /// Accumulated yaw in degrees; PlayerDirection wraps it back into the range 0 to 359.
    /// </summary>
    public int PlayerRotationValue { get; set; }
    public int PlayerTargetRotation { get; set; }
    public int CurrentLaneIndex { get; set; }
    public float Distance { get; set; }
    public Vector3 StartPosition { get; set; }
}
