using UnityEngine;

public class FlyStartAnimationState : StateMachineBehaviour
{

    public FlyStartAnimationState()
    {

    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<PlayerController>().PlayerStateMachine.ChangeState(PlayerState.Flying);
    }
   
}
