/*
 * Holds one instance of every player state, with a general state that is entered, executed and
 * exited alongside whichever state is current. The list is indexed by PlayerState's integer value,
 * so the Add order must match that enum. PlayerController creates the machine, calls Enter once,
 * runs Execute every frame and requests transitions through ChangeState.
 */
using System.Collections.Generic;

public class PlayerStateMachine
{
    private PlayerController mPlayerController;
    private List<IPlayerState> mStates = new List<IPlayerState>();
    private IPlayerState mCurrentState;

    private IPlayerState mGeneralState;
    private IPlayerState mPrevState;


    public PlayerStateMachine(PlayerController playerController)
    {
        mPlayerController = playerController;
        Initialize();
    }

    public bool IsPlayerRunState()
    {
        // Compares object references against the Run instance in the list.
        if (mCurrentState == mStates[(int) PlayerState.Run])
        {
            return true;
        }

        return false;
    }

    public void Initialize()
    {
        // The position in this list is each state's index, so the Add order must stay in step with
        // PlayerState.
        mStates.Add(new IdleState(this, mPlayerController));
        mStates.Add(new PrepareRunState(this, mPlayerController));
        mStates.Add(new RunState(this, mPlayerController));
        mStates.Add(new JumpStartState(this, mPlayerController));
        mStates.Add(new JumpEndState(this, mPlayerController));
        mStates.Add(new SlideStartState(this, mPlayerController));
        mStates.Add(new SlideEndState(this, mPlayerController));
        mStates.Add(new DeadState(this, mPlayerController));
        mStates.Add(new LeftLaneState(this, mPlayerController));
        mStates.Add(new RightLaneState(this, mPlayerController));
        mStates.Add(new FlyStartState(this, mPlayerController));
        mStates.Add(new FlyingState(this, mPlayerController));
        mStates.Add(new FlyEndState(this, mPlayerController));
        mStates.Add(new GeneralState(this, mPlayerController));
        mCurrentState = mStates[(int)PlayerState.Idle];
        // The general state is taken from the end of the list, so it must stay the last one added.
        mGeneralState = mStates[mStates.Count - 1];
    }

    public void ChangeState(PlayerState state, bool force = false)
    {
        // Lane changes are refused while a flight is starting.
        if (mPlayerController.PlayerProperties.IsStartingFly && 
            (state == PlayerState.LeftLane || state == PlayerState.RightLane))
        {
            return;
        }
        // Before the game starts, every request is dropped silently.
        if (mPlayerController.GameManager.IsGameStarted)
        {
            // Re-entering the current state needs force. Exit runs before Enter, and the previous
            // state is remembered.
            if (mCurrentState != mStates[(int)state] || force)
            {
                mPrevState = mCurrentState;
                mCurrentState.Exit();
                mCurrentState = mStates[(int)state];
                mCurrentState.Enter();
            }
        } 
    }

    public void Enter()
    {
        mCurrentState.Enter();
        mGeneralState.Enter();
    }

    public void Execute()
    {
        mCurrentState.Execute();
        mGeneralState.Execute();
    }

    public void Exit()
    {
        mCurrentState.Exit();
        mGeneralState.Exit();
    }
}
