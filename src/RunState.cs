/*
 * Running player state. Entering allows movement, sets the Run trigger and enables the player's
 * shadow. Exiting only resets the trigger, so CanMove and the shadow keep the values set here
 * unless another state changes them.
 */
using UnityEngine;

public class RunState : IPlayerState
{
    #region IState
    public PlayerStateMachine PlayerStateMachine { get; set; }
    public PlayerController PlayerController { get; set; }
    public void Enter()
    {
        // Movement is switched on here, the only place in this state that touches CanMove.
        PlayerController.PlayerProperties.CanMove = true;
        PlayerController.Animator.SetTrigger("Run");
        PlayerController.PlayerShadow.enabled = true;
        Debug.Log("RunState.Enter");
    }
    public void Execute()
    {
        
    }
    public void Exit()
    {
        PlayerController.Animator.ResetTrigger("Run");
        Debug.Log("RunState.Exit");
    }
    #endregion

    /// <summary>
    /// RunState constructor
    /// </summary>
    /// <param name="playerStateMachine"></param>
    /// <param name="playerController"></param>
    public RunState(PlayerStateMachine playerStateMachine, PlayerController playerController)
    {
        PlayerStateMachine = playerStateMachine;
        PlayerController = playerController;
    }
}
