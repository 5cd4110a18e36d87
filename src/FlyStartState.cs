/*
 * Player state for taking off: Enter sets the flight flags, fly speed, jetpack, shadow and a
 * forward-shifted collider and starts the flight gold system, then Execute raises the player from
 * its starting height to a fixed height over about one second and switches to Flying. Exit clears
 * only IsStartingFly and the trigger, so immunity and the shifted collider stay in place for the
 * flying states.
 */
using UnityEngine;

public class FlyStartState : IPlayerState
{
    public PlayerStateMachine PlayerStateMachine { get; set; }

    public PlayerController PlayerController { get; set; }

    private float mStartYPosition;
    /// <summary>
    /// Absolute world height to climb to, also passed to the gold system; it is not an offset from
    /// the start.
    /// </summary>
    private float mEndYPosition = 4f;

    private float mTimer;
    private float mSpeed = 1f;

    private Vector3 mColliderFlyCenter;
    private Vector3 mColliderDefaultCenter;

    private float mPositionY;



    public FlyStartState(PlayerStateMachine playerStateMachine, PlayerController playerController)
    {
        PlayerStateMachine = playerStateMachine;
        PlayerController = playerController;
        mColliderDefaultCenter = PlayerController.CharacterController.center;
        mColliderFlyCenter = new Vector3(mColliderDefaultCenter.x, mColliderDefaultCenter.y, 1.15f);
    }

    public void Enter()
    {
        SetActiveGold();
        PlayerController.MainController.PathController.FlyEnd = false;
        PlayerController.PlayerProperties.IsImmune = true;
        PlayerController.Animator.SetTrigger("FlyStart");
        PlayerController.PlayerProperties.IsFly = true;
        PlayerController.PlayerProperties.IsStartingFly = true;
        PlayerController.PlayerProperties.FlySpeed = 2f;
        PlayerController.Jetpack.SetActive(true);
        PlayerController.PlayerShadow.enabled = false;
        mTimer = 0f;
        // Records the start height so the Lerp in Execute begins where the player stands.
        mStartYPosition = PlayerController.transform.position.y;
        SetCharacterCollider();
        Debug.Log("FlyStartState.Enter");
    }

    private void SetActiveGold()
    {
        PlayerController.MainController.PathController.FlyGoldController.StartSystem(PlayerController, mEndYPosition);
    }

    public void Execute()
    {
        mTimer += Time.deltaTime * mSpeed;
        // Mathf.Lerp clamps t to 0..1; e.g. starting at y 0.5 at 60 frames per second, after 30
        // frames t is 0.5 and y is 2.25.
        mPositionY = Mathf.Lerp(mStartYPosition, mEndYPosition, mTimer);
        PlayerController.transform.position = new Vector3(PlayerController.transform.position.x, mPositionY, PlayerController.transform.position.z);
        if (mTimer >= 1f)
        {
            PlayerController.PlayerStateMachine.ChangeState(PlayerState.Flying);
        }
    }

    public void Exit()
    {
        PlayerController.PlayerProperties.IsStartingFly = false;
        PlayerController.Animator.ResetTrigger("FlyStart");

        Debug.Log("FlyStartState.Exit");
    }

    private void SetCharacterCollider()
    {
        PlayerController.CharacterController.center = mColliderFlyCenter;
    }
   
}
