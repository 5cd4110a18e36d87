/*
 * When the animator leaves the state this behaviour is attached to, the game manager reached
 * through PlayerController shows the finish screen.
 */
using UnityEngine;

public class DeadAnimationState : StateMachineBehaviour
{
    public DeadAnimationState()
    {

    }


    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<PlayerController>().GameManager.ShowFinishGame();
    }
}
