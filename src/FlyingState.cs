/*
 * Player state for steady flight: it sets the Fly trigger on Enter and resets it on Exit, and
 * since Execute does nothing, leaving this state depends on other code calling ChangeState.
 */
using UnityEngine;

public class FlyingState : IPlayerState
{
    public PlayerStateMachine PlayerStateMachine { get; set; }

    public PlayerController PlayerController { get; set; }

    public FlyingState(PlayerStateMachine playerStateMachine, PlayerController playerController)
    {
        PlayerStateMachine = playerStateMachine;
        PlayerController = playerController;
    }

    public void Enter()
    {
        PlayerController.Animator.SetTrigger("Fly");
        Debug.Log("FlyingState.Enter");
    }

    public void Execute()
    {
       
    }

    public void Exit()
    {
        PlayerController.Animator.ResetTrigger("Fly");
        Debug.Log("FlyingState.Exit");
    }
}
