/*
 * When the take-off animation of a jump ends, moves the player to JumpEnd unless IsFly is set.
 */
using UnityEngine;

public class JumpStartAnimationState : StateMachineBehaviour
{
    public JumpStartAnimationState()
    {

    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        PlayerController player = animator.GetComponent<PlayerController>();
        if (!player.PlayerProperties.IsFly)
            player.PlayerStateMachine.ChangeState(PlayerState.JumpEnd);
    }
}
