/// <summary>
/// What a state machine calls on its current state.
/// </summary>
public interface IState
{
    void Enter();

    void Execute();

    void Exit();
}
