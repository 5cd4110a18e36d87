/*
 * Start of a slide. Entering sets the SlideStart trigger, plays the slide interaction sound,
 * shrinks the character controller and marks the player as sliding. Exiting resets the trigger,
 * clears the flag and restores the controller's default center and height. Those defaults are read
 * once in the constructor, so they reflect the controller as it is when the state is built.
 */
using UnityEngine;

public class SlideStartState : IPlayerState
{
    private Vector3 mColliderDefaultPos;
    private Vector3 mColliderSlidePos = new Vector3(0f, .2f, 0f);
    private float mColliderDefaultHeight;
    private float mColliderSlideHeight = .6f;
    private float mSlideStartTime;

    #region IState
    public PlayerStateMachine PlayerStateMachine { get; set; }
    public PlayerController PlayerController { get; set; }
    public void Enter()
    {
        Debug.Log("SlideStartState.Enter");
        PlayerController.Animator.SetTrigger("SlideStart");
        PlayerController.GameManager.SoundManager.PlayPlayerInteractionSound(PlayerInteractionSounds.Slide);
        // The controller is shrunk before IsSliding is set.
        SetCollider(true);
        PlayerController.PlayerProperties.IsSliding = true;
        // realtimeSinceStartup is not scaled by Time.timeScale, so the recorded start time still
        // advances while the game is slowed or paused.
        mSlideStartTime = Time.realtimeSinceStartup;
    }
    public void Execute()
    {

    }
    public void Exit()
    {
        PlayerController.Animator.ResetTrigger("SlideStart");
        PlayerController.PlayerProperties.IsSliding = false;
        SetCollider(false);
        Debug.Log("SlideStartState.Exit");
    }
    #endregion

    /// <summary>
    /// SlideStartState constructor
    /// </summary>
    /// <param name="playerStateMachine"></param>
    /// <param name="playerController"></param>
    public SlideStartState(PlayerStateMachine playerStateMachine, PlayerController playerController)
    {
        PlayerStateMachine = playerStateMachine;
        PlayerController = playerController;
        // These defaults are read only here; SetCollider(false) always restores these saved values
        // rather than the controller's current ones.
        mColliderDefaultPos = PlayerController.CharacterController.center;
        mColliderDefaultHeight = PlayerController.CharacterController.height;
    }

    /// <summary>
    /// Sliding state'ine gore ilk pozisyonu veya yukseklikleri oyuncuya atayan fonksiyon
    /// </summary>
    /// <param name="isSliding"></param>
    private void SetCollider(bool isSliding)
    {
        // While sliding, the center is (0, 0.2, 0) and the height is 0.6; otherwise the values
        // saved at construction are used.
        PlayerController.CharacterController.center = isSliding ? mColliderSlidePos : mColliderDefaultPos;
        PlayerController.CharacterController.height = isSliding ? mColliderSlideHeight : mColliderDefaultHeight;
    }
}
