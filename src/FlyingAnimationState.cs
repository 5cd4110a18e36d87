/*
 * Animator hook whose OnStateExit does nothing, so leaving the flying animation causes no state
 * change.
 */
using UnityEngine;

public class FlyingAnimationState : StateMachineBehaviour
{

    public FlyingAnimationState()
    {

    }

   
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }
}
