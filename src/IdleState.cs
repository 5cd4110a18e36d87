/*
 * Idle player state: Enter sets the Idle animator trigger and Exit resets it, so an unconsumed
 * trigger cannot fire later; Execute does nothing.
 */
using UnityEngine;

public class IdleState : IPlayerState
{
    public PlayerStateMachine PlayerStateMachine { get; set; }

    public PlayerController PlayerController { get; set; }

    public IdleState(PlayerStateMachine playerStateMachine, PlayerController playerController)
    {
        PlayerStateMachine = playerStateMachine;
        PlayerController = playerController;
    }

    public void Enter()
    {
        PlayerController.Animator.SetTrigger("Idle");  
    }

    public void Execute()
    {
       
    }

    public void Exit()
    {
        PlayerController.Animator.ResetTrigger("Idle");
    }
}
