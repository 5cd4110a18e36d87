/*
 * Shield boost for the boost state machine: Enter applies the magnet effect with the shield
 * material, sets isHasShield and plays the shield activation sound, and Exit clears the flag and
 * removes the effect. Execute and LastOneSecondBoost do nothing.
 */
using UnityEngine;

public class ShieldState : IBoostState
{
    public BoostStateMachine BoostStateMachine { get; set; }

    public PlayerController PlayerController { get; set; }

    public ShieldState(PlayerController player, BoostStateMachine boost)
    {
        PlayerController = player;
        BoostStateMachine = boost;
    }



    public void Enter()
    {
        PlayerController.ActivateMagnetEffect(PlayerController.ShieldMaterial);
        PlayerController.PlayerProperties.isHasShield = true;
        PlayerController.GameManager.SoundManager.PlayBoostActivation(BoostType.Shield);


    }

    public void Execute()
    {
        
    }

    public void Exit()
    {
        PlayerController.PlayerProperties.isHasShield = false;
        PlayerController.DeactivateMagnetEffect();
    }

    public void LastOneSecondBoost()
    {
        
    }
}
