/*
 * Second half of a slide. Entering sets the SlideEnd trigger. Exiting resets that trigger, clears
 * IsSliding and calls SetCollider, whose body is empty, so the character controller's size is not
 * changed by this state.
 */
using UnityEngine;

public class SlideEndState : IPlayerState
{
    private CapsuleCollider mPlayerCollider;
    private Vector3 mColliderDefaultPos;
    private Vector3 mColliderSlidePos = new Vector3(0f, .3f, 0f);
    private float mColliderDefaultHeight;
    private float mColliderSlideHeight = .65f;
    private float mSlideStartTime;

    #region IState
    public PlayerStateMachine PlayerStateMachine { get; set; }
    public PlayerController PlayerController { get; set; }
    public void Enter()
    {
        Debug.Log("SlideEndState.Enter");
        PlayerController.Animator.SetTrigger("SlideEnd");
    }
    public void Execute()
    {

    }
    public void Exit()
    {
        PlayerController.Animator.ResetTrigger("SlideEnd");
        // IsSliding is also cleared in SlideStartState.Exit, so it ends false whichever of the two
        // slide states is left.
        PlayerController.PlayerProperties.IsSliding = false;
        SetCollider(false);
        Debug.Log("SlideEndState.Exit");
    }
    #endregion

    /// <summary>
    /// SlideEndState constructor
    /// </summary>
    /// <param name="playerStateMachine"></param>
    /// <param name="playerController"></param>
    public SlideEndState(PlayerStateMachine playerStateMachine, PlayerController playerController)
    {
        PlayerStateMachine = playerStateMachine;
        PlayerController = playerController;
    }

    /// <summary>
    /// Bu state'de collider degistirilmiyor
    /// </summary>
    /// <param name="isSliding"></param>
    private void SetCollider(bool isSliding)
    {
    }
}
