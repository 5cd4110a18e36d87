/*
 * Player state that drives movement each frame: Execute moves the CharacterController forward at
 * the current run speed, with jump speed and gravity on foot or a level FlySpeed multiplier in
 * flight, then raises run and animator speed. moveDirection persists between frames, so airborne
 * frames keep their horizontal speed and build up gravity.
 */
using UnityEngine;

public class GeneralState : IPlayerState
{
    public PlayerStateMachine PlayerStateMachine { get; set; }
    public PlayerController PlayerController { get; set; }
    public PlayerProperties PlayerProperties { get { return PlayerController.PlayerProperties; } }

    public float Distance { get { return PlayerController.PlayerProperties.Distance; } set { PlayerController.PlayerProperties.Distance = value; } }



    private CharacterController mCharacterController;

    private Vector3 moveDirection = Vector3.forward;

    public GeneralState(PlayerStateMachine playerStateMachine, PlayerController playerController)
    {
        PlayerStateMachine = playerStateMachine;
        PlayerController = playerController;
    }


   

    private void OnRestartGame()
    {
        moveDirection.y = 0;
    }


    /// <summary>
    /// Unsubscribes the restart handler added in Enter, if the controller and game manager exist.
    /// </summary>
    public void OnDestroy()
    {
        if (PlayerController != null && PlayerController.GameManager != null)
            PlayerController.GameManager.OnRestartGame -= OnRestartGame;
    }



    private void UpdateMovement()
    {
        if (PlayerProperties.CanMove && PlayerController.GameManager.IsGameStarted &&
            !PlayerController.GameManager.IsGamePaused)
        {
            if (PlayerController.PlayerProperties.IsFly)
            {
                moveDirection = Vector3.forward;
                moveDirection = mCharacterController.transform.TransformDirection(moveDirection);
                moveDirection *= PlayerProperties.CurrentRunSpeed;
            }
            else 
            {
                // In the air this branch is skipped, so the horizontal speed chosen on the last
                // grounded frame carries on.
                if (mCharacterController.isGrounded)
                {
                    moveDirection = Vector3.forward;
                    moveDirection = mCharacterController.transform.TransformDirection(moveDirection);
                    moveDirection *= PlayerProperties.CurrentRunSpeed;
                    // Inflight turns true on JumpStartState's third Execute, so while IsJumping is
                    // set the jump speed is applied on grounded frames until then.
                    if (PlayerProperties.IsJumping && !PlayerProperties.Inflight)
                    {
                        moveDirection.y = PlayerProperties.JumpSpeed;
                    }
                    else if (!PlayerProperties.IsSliding && !PlayerProperties.IsLaneChanging && !PlayerProperties.IsFly)
                    {
                        PlayerController.PlayerStateMachine.ChangeState(PlayerState.Run);
                    }
                }
            }

            if (PlayerController.PlayerProperties.IsFly)
            {
                moveDirection.y = 0.0f;
                // Flight speed is run speed times FlySpeed: run 10 with FlySpeed 2 gives 20 units
                // per second, kept level.
                moveDirection *= PlayerController.PlayerProperties.FlySpeed;
            }
            else
            {
                // Gravity builds up each frame: Gravity 20 at 0.02 s per frame lowers the vertical
                // speed by 0.4 per frame.
                moveDirection.y -= PlayerProperties.Gravity * Time.deltaTime;

            }
            mCharacterController.Move(moveDirection * Time.deltaTime);
            UpdateSpeed();
        }
    }


    private void UpdateSpeed()
    {
        // Moves dt/400 of the gap to the maximum per frame; at 0.02 s that is 0.005%, so speed
        // rises slowly.
        PlayerProperties.CurrentRunSpeed = Mathf.Lerp(PlayerProperties.CurrentRunSpeed, PlayerProperties.MaximumRunSpeed, Time.deltaTime / 400f);
        float newAnimatorSpeedMultalplier = PlayerProperties.CurrentRunSpeed / PlayerProperties.MinimumRunSpeed / 3f + .95f;
        // E.g. minimum 10 and current 12 give 12/10/3 + 0.95 = 1.35; current 10 gives about 1.28,
        // clamped up to 1.3.
        PlayerController.Animator.speed = Mathf.Clamp(newAnimatorSpeedMultalplier, 1.3f, 1.7f);
    }


    public void Enter()
    {
        Debug.Log("GeneralState.Enter "+ moveDirection.y);
        if (mCharacterController == null)
        {
            mCharacterController = PlayerController.GetComponent<CharacterController>();
        }
        PlayerController.GameManager.OnRestartGame += OnRestartGame;

    }


    public void Execute()
    {
        UpdateMovement();

    }

    public void Exit()
    {
        Debug.Log("GeneralState.Exit");
    }
}
