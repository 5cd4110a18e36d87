/*
 * Player state for the right lane that only drives animation. Enter sets the RightLane trigger,
 * and Exit resets it so an unconsumed trigger does not carry into the next state. Execute is
 * empty, and the constructor only stores the state machine and the controller.
 */
using UnityEngine;

public class RightLaneState : IPlayerState
{
    #region ILane
    public PlayerStateMachine PlayerStateMachine { get; set; }
    public PlayerController PlayerController { get; set; }
    public void Enter()
    {
        Debug.Log("RightLaneState.Enter");
        PlayerController.Animator.SetTrigger("RightLane");
    }
    public void Execute()
    {
    }
    public void Exit()
    {
        Debug.Log("RightLaneState.Exit");
        PlayerController.Animator.ResetTrigger("RightLane");
    }
    #endregion

    /// <summary>
    /// RightLaneState constructor
    /// </summary>
    /// <param name="playerStateMachine"></param>
    /// <param name="playerController"></param>
    public RightLaneState(PlayerStateMachine playerStateMachine, PlayerController playerController)
    {
        PlayerStateMachine = playerStateMachine;
        PlayerController = playerController;
    }
}
