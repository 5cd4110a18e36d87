/*
 * Player state for the phase before running. Entering sets the PrepareRun animator trigger and
 * calls the game manager's StartTime. Exiting resets that trigger so an unconsumed trigger cannot
 * fire after the state ends. Execute does no per-frame work.
 */
using UnityEngine;

public class PrepareRunState : IPlayerState
{
    #region IState
    public PlayerStateMachine PlayerStateMachine { get; set; }
    public PlayerController PlayerController { get; set; }
    public void Enter()
    {
        Debug.Log("PrepareRunState.Enter");
        PlayerController.Animator.SetTrigger("PrepareRun");
        // Runs on every entry into this state, not only on the first.
        PlayerController.GameManager.StartTime();
    }
    public void Execute()
    {
       
    }
    public void Exit()
    {
        Debug.Log("PrepareRunState.Exit");
        PlayerController.Animator.ResetTrigger("PrepareRun");
    }
    #endregion

    /// <summary>
    /// PrepareRunState constructor
    /// </summary>
    /// <param name="playerStateMachine"></param>
    /// <param name="playerController"></param>
    public PrepareRunState(PlayerStateMachine playerStateMachine, PlayerController playerController)
    {
        PlayerStateMachine = playerStateMachine;
        PlayerController = playerController;
    }
}
