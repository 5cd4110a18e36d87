/*
 * Player state for death: Enter stops movement and the game, shows the game-over stars, fires the
 * Dead animation and stops the timer, while Exit undoes only the dying flag, the stars and the
 * trigger.
 */
using UnityEngine;

public class DeadState : IPlayerState
{
    public PlayerStateMachine PlayerStateMachine { get; set; }

    public PlayerController PlayerController { get; set; }

    public DeadState(PlayerStateMachine playerStateMachine, PlayerController playerController)
    {
        PlayerStateMachine = playerStateMachine;
        PlayerController = playerController;
    }

    public void Enter()
    {
        Debug.Log("DeadState.Enter");

        PlayerController.PlayerProperties.CanMove = false;
        PlayerController.PlayerProperties.IsDeading = true;
        PlayerController.GameManager.IsGameStarted = false;
        PlayerController.GameManager.GameRestarted = false;
        PlayerController.GameOverStars.SetActive(true);
        PlayerController.Animator.SetTrigger("Dead");
        PlayerController.GameManager.StopTimer();
    }

    public void Execute()
    {
       
    }

    /// <summary>
    /// Exit does not restore CanMove or IsGameStarted, so leaving this state alone does not resume
    /// play.
    /// </summary>
    public void Exit()
    {
        PlayerController.Animator.ResetTrigger("Dead");
        PlayerController.PlayerProperties.IsDeading = false;
        PlayerController.GameOverStars.SetActive(false);

        Debug.Log("DeadState.Exit");
    }
}
