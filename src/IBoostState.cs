/// <summary>
/// A state of BoostStateMachine. LastOneSecondBoost is called once, one second before the boost
/// ends.
/// </summary>
public interface IBoostState : IState
{
    void LastOneSecondBoost();
}
