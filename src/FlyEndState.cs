/*
 * Player state for landing after flight: Enter plays FlyEnd, hides the jetpack and clears IsFly,
 * Execute switches to Run once the character controller is grounded, and Exit shows the shadow,
 * restores the collider centre and stops the flight gold system.
 */
using UnityEngine;

public class FlyEndState : IPlayerState
{
    public PlayerStateMachine PlayerStateMachine { get; set; }

    public PlayerController PlayerController { get; set; }


    private Vector3 mColliderDefaultCenter;

    public FlyEndState(PlayerStateMachine playerStateMachine, PlayerController playerController)
    {
        PlayerStateMachine = playerStateMachine;
        PlayerController = playerController;
        // Reads the collider centre once, when the state is built; Exit restores this value,
        // undoing the forward offset FlyStartState applies.
        mColliderDefaultCenter = PlayerController.CharacterController.center;
    }

    public void Enter()
    {
        PlayerController.Animator.SetTrigger("FlyEnd");
        PlayerController.Jetpack.SetActive(false);
        Debug.Log("FlyEndState.Enter");

        PlayerController.PlayerProperties.IsFly = false;
    }

    public void Execute()
    {
        if (PlayerController.CharacterController.isGrounded)
        {
            PlayerStateMachine.ChangeState(PlayerState.Run);
        }
    }

    public void Exit()
    {
        PlayerController.PlayerShadow.enabled = true;
        PlayerController.Animator.ResetTrigger("FlyEnd");
        SetCharacterCollider();
        PlayerController.MainController.PathController.FlyGoldController.StopSystem();
        Debug.Log("FlyEndState.Exit");
    }

    private void SetCharacterCollider()
    {
        PlayerController.CharacterController.center = mColliderDefaultCenter;
    }
   
}
