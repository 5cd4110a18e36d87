/*
 * When the take-off animation ends, moves the player to Flying, but only if IsFly is still set;
 * otherwise the current state is left unchanged.
 */
using UnityEngine;

public class FlyStartAnimationState : StateMachineBehaviour
{

    public FlyStartAnimationState()
    {

    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        PlayerController player = animator.GetComponent<PlayerController>();
        if (player.PlayerProperties.IsFly)
            player.PlayerStateMachine.ChangeState(PlayerState.Flying);
    }
   
}
