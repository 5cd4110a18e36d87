using UnityEngine;

/// <summary>
/// Animator state machine bu state'den cikilirken Run state'ine ceviriyor
/// </summary>
public class SlideEndAnimationState : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var playerController = animator.GetComponent<PlayerController>();
        // While flying, the player is not sent back to Run, so the current state is kept.
        if (!playerController.PlayerProperties.IsFly)
            playerController.PlayerStateMachine.ChangeState(PlayerState.Run, false);
    }
}
