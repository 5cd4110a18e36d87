/*
 * Runs one timed boost at a time. StartBoost picks the state for a BoostType and enters it.
 * Execute, called per frame, advances a timer that stands still while the game is paused, and
 * fires a blink and a one-time last-second hook. StopBoost exits the state and tells BoostManager
 * and the HUD.
 */
using System.Collections.Generic;
using UnityEngine;

public enum BoostType
{
    Shield, Magnet, Fly
}

public class BoostStateMachine
{
    PlayerController mPlayerController;

    private bool boostAvaiable;

    List<IBoostState> mStates = new List<IBoostState>();
    IBoostState mCurrentState;
    float mBoostDuration = 10f;
    float mBoostTimer, mBoostStartedTime;

    

    bool isLastSecondAlert;
    

    public BoostStateMachine(PlayerController playerController)
    {
        // The add order must match the BoostType enum, since StartBoost indexes this list with
        // (int)boost.
        mPlayerController = playerController;
        mStates.Add(new ShieldState(mPlayerController, this));
        mStates.Add(new MagnetState(mPlayerController, this));
        mStates.Add(new FlyState(mPlayerController, this));
    }

    public void Enter()
    {
        mCurrentState.Enter();
    }

    public void Execute()
    {
        if (boostAvaiable)
        {
            mCurrentState.Execute();
            if (!mPlayerController.GameManager.IsGamePaused)
            {
                mBoostTimer += Time.deltaTime;
            }
            
            // With the 10 s duration this branch runs from 9 s on. The blink is requested every
            // frame, but the state's last-second hook runs only once, until Exit clears the flag.
            if (mBoostTimer > mBoostDuration - 1f)
            {
                mPlayerController.PlayerBlink.StartBlink(10, 0.15f);
                if (!isLastSecondAlert)
                {
                    mCurrentState.LastOneSecondBoost();
                    isLastSecondAlert = true;
                }
            }
            if (mBoostTimer > mBoostDuration)
            {
                StopBoost();
            }
        }
    }

    public void Exit()
    {
        isLastSecondAlert = false;
        mCurrentState.Exit();
    }

    public void StartBoost(BoostType boost)
    {
        mCurrentState = mStates[(int)boost];
        mBoostTimer = 0;
        mBoostStartedTime = Time.time;
        boostAvaiable = true;
        mCurrentState.Enter();
    }

    public void StopBoost()
    {
        // This guard makes repeat calls do nothing after the first.
        if (boostAvaiable)
        {
            mBoostTimer = 0;
            boostAvaiable = false;
            Exit();
            mPlayerController.GameManager.BoostManager.BoostDisable();
            mPlayerController.GameManager.UIManager.HudPanel.ClearMilkImages();
        }
    }

}
