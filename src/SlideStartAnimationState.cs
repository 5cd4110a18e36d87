using UnityEngine;

/// <summary>
/// Animator state machine bu state'den cikilirken SlideEnd state'ine ceviriyor
/// </summary>
public class SlideStartAnimationState : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var playerController = animator.GetComponent<PlayerController>();
        // When flying, the slide does not continue to SlideEnd and the current state is left
        // unchanged.
        if (!playerController.PlayerProperties.IsFly)
            playerController.PlayerStateMachine.ChangeState(PlayerState.SlideEnd, false);
    }
}
