/*
 * Animator hook for the end of flight: entering the state caches the PlayerController and starts
 * the player's blink, and leaving it switches the player to Run.
 */
using UnityEngine;

public class FlyEndAnimationState : StateMachineBehaviour
{
    private PlayerController playerController;

    public FlyEndAnimationState()
    {

    }


    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        playerController = animator.GetComponent<PlayerController>();
        playerController.PlayerBlink.StartBlink(5, 0.15f);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Relies on the reference cached in OnStateEnter.
        playerController.PlayerStateMachine.ChangeState(PlayerState.Run);

    }

}
