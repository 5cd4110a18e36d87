/*
 * Fly boost state. Entering plays the fly activation sound. The last-second hook sets the path's
 * FlyEnd and calls RespawnAfterFly one second before the boost ends. Exiting switches the player
 * to the FlyEnd state.
 */
using UnityEngine;

public class FlyState : IBoostState, IState
{
    public BoostStateMachine BoostStateMachine { get; set; }
    public PlayerController PlayerController { get; set; }

    public FlyState(PlayerController player, BoostStateMachine boost)
    {
        PlayerController = player;
        BoostStateMachine = boost;
    }

    public void Enter()
    {
        PlayerController.GameManager.SoundManager.PlayBoostActivation(BoostType.Fly);
    }

    public void Execute()
    {

    }

    public void Exit()
    {
        PlayerController.PlayerStateMachine.ChangeState(PlayerState.FlyEnd, false);
    }

    public void LastOneSecondBoost()
    {
        PlayerController.MainController.PathController.FlyEnd = true;
        PlayerController.MainController.PathController.RespawnAfterFly();
    }

}
