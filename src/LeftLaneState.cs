/*
 * Player state for a left lane change: Enter sets the LeftLane animator trigger and Exit resets
 * it; Execute does nothing, so the move itself and leaving the state rest on other code.
 */
using UnityEngine;

public class LeftLaneState : IPlayerState
{
    public PlayerStateMachine PlayerStateMachine { get; set; }

    public PlayerController PlayerController { get; set; }

    public LeftLaneState(PlayerStateMachine playerStateMachine, PlayerController playerController)
    {
        PlayerStateMachine = playerStateMachine;
        PlayerController = playerController;
    }

    public void Enter()
    {
        Debug.Log("LeftLaneState.Enter");
        PlayerController.Animator.SetTrigger("LeftLane");
    }

    public void Execute()
    {
       
    }

    public void Exit()
    {
        PlayerController.Animator.ResetTrigger("LeftLane");
        Debug.Log("LeftLaneState.Exit");
    }
}
