/// <summary>
/// A state of PlayerStateMachine.
/// </summary>
public interface IPlayerState : IState
{
}
