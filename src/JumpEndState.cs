/*
 * Landing state of a jump: Enter plays JumpEnd and clears IsJumping and Inflight, and Exit resets
 * the trigger and shows the shadow again.
 */
using UnityEngine;

public class JumpEndState : IPlayerState
{
    public PlayerStateMachine PlayerStateMachine { get; set; }

    public PlayerController PlayerController { get; set; }

    public JumpEndState(PlayerStateMachine playerStateMachine, PlayerController playerController)
    {
        PlayerStateMachine = playerStateMachine;
        PlayerController = playerController;
    }

    public void Enter()
    {
        PlayerController.Animator.SetTrigger("JumpEnd");
        // With IsJumping cleared, GeneralState stops applying jump speed on grounded frames.
        PlayerController.PlayerProperties.IsJumping = false;
        PlayerController.PlayerProperties.Inflight = false;

        Debug.Log("JumpEndState.Enter");
    }

    public void Execute()
    {
       
    }

    public void Exit()
    {
        PlayerController.Animator.ResetTrigger("JumpEnd");
        // Re-enables the shadow that JumpStartState.Enter hid.
        PlayerController.PlayerShadow.enabled = true;
        Debug.Log("JumpEndState.Exit");
    }
}
