/*
 * When the landing animation ends, returns the player to Run unless IsFly is set, so a landing
 * interrupted by flight is not overridden.
 */
using UnityEngine;

public class JumpEndAnimationState : StateMachineBehaviour
{
    public JumpEndAnimationState()
    {

    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        PlayerController player = animator.GetComponent<PlayerController>();
        if (!player.PlayerProperties.IsFly)
            player.PlayerStateMachine.ChangeState(PlayerState.Run);
    }
}
