/*
 * Magnet boost state. Entering turns on BoostMagnet so its trigger collects golds, applies the
 * magnet material effect and plays the magnet sound; exiting turns the magnet and its effect off.
 * It has no per-frame or last-second behaviour.
 */
using UnityEngine;

public class MagnetState : IBoostState, IState
{

    public BoostStateMachine BoostStateMachine { get; set; }
    public PlayerController PlayerController { get; set; }

    public MagnetState(PlayerController player, BoostStateMachine boost)
    {
        PlayerController = player;
        BoostStateMachine = boost;
    }

    float mStartedTime;
    float mTime = 10f;

    public void Enter()
    {
        PlayerController.BoostMagnet.ActiveMagnet();
        PlayerController.ActivateMagnetEffect(PlayerController.MagnetMaterial);

        mStartedTime = Time.realtimeSinceStartup;
        PlayerController.GameManager.SoundManager.PlayBoostActivation(BoostType.Magnet);
    }

    public void Execute()
    {
    }

    public void Exit()
    {
        PlayerController.BoostMagnet.DeactiveMagnet();
        PlayerController.DeactivateMagnetEffect();
        mStartedTime = 0;
    }

    public void LastOneSecondBoost()
    {

    }
}
