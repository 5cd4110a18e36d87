/*
 * Take-off state of a jump: Enter plays JumpStart, sets IsJumping, hides the shadow and plays the
 * jump sound; Execute counts frames and sets Inflight on the third; Exit clears both flags and the
 * counter.
 */
using UnityEngine;

public class JumpStartState : IPlayerState
{
    public PlayerStateMachine PlayerStateMachine { get; set; }
    public PlayerController PlayerController { get; set; }

    private float frameCount;

    public JumpStartState(PlayerStateMachine playerStateMachine, PlayerController playerController)
    {
        PlayerStateMachine = playerStateMachine;
        PlayerController = playerController;
    }

    public void Enter()
    {
        PlayerController.Animator.SetTrigger("JumpStart");
        PlayerController.PlayerProperties.IsJumping = true;
        PlayerController.PlayerShadow.enabled = false;
        PlayerController.GameManager.SoundManager.PlayPlayerInteractionSound(PlayerInteractionSounds.Jump);
        Debug.Log("JumpState.Enter");
    }

    public void Execute()
    {
        frameCount++;
        // Until Inflight is set, GeneralState applies jump speed on grounded frames; a float
        // counting whole steps hits 3 exactly.
        if (frameCount == 3)
        {
            PlayerController.PlayerProperties.Inflight = true;
        }
    }

    public void Exit()
    {
        frameCount = 0;
        PlayerController.Animator.ResetTrigger("JumpStart");
        PlayerController.PlayerProperties.IsJumping = false;
        PlayerController.PlayerProperties.Inflight = false;
        Debug.Log("JumpStartState.Exit");
    }
}
