/*
 * When the animator leaves the state this behaviour is attached to, the player's state machine
 * moves to Run; the animator's object must carry a PlayerController.
 */
using UnityEngine;

public class PrepareRunAnimationState : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<PlayerController>().PlayerStateMachine.ChangeState(PlayerState.Run);
    }
}
