using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Turns collected fruits into boosts. Fruits of one kind make a set shown in the HUD, and the
/// third of a kind starts the boost that pairs with it (Chocolate Shield, Strawberry Magnet,
/// Banana Fly).
/// </summary>
public class BoostManager : BrateNixBehaviour
{
    #region Private Properties
    /// <summary>
    /// Collecting this many fruits of one kind starts the boost.
    /// </summary>
    private const int FruitsForBoost = 3;

    /// <summary>
    /// The current set. All its fruits are of one kind.
    /// </summary>
    private List<FruitType> mCollectedFruits = new List<FruitType>();

    private BoostType mActivatedBoost;
    #endregion

    #region Custom Properties
    /// <summary>
    /// True from the third fruit of a set until BoostDisable.
    /// </summary>
    public bool BoostActivated { get; private set; }
    #endregion

    #region Events
    /// <summary>
    /// Raised with the kind of the fruit that completed a set.
    /// </summary>
    public event Action<FruitType> OnActivatedFruit;
    #endregion

    #region Public Methods
    /// <summary>
    /// Counts the fruit and adds it to the set. A fruit of another kind starts a new set, and the
    /// third of one kind starts its boost and empties the set.
    /// </summary>
    public void CollectedFruit(FruitType fruitType)
    {
        GameManager.CollectedFruit(fruitType);

        HudPanel hudPanel = GameManager.UIManager.HudPanel;

        if (mCollectedFruits.Count > 0 && mCollectedFruits[0] != fruitType)
        {
            hudPanel.ClearMilkImages();
            mCollectedFruits.Clear();
        }

        mCollectedFruits.Add(fruitType);
        int fruitCount = mCollectedFruits.Count;

        if (fruitCount < FruitsForBoost)
        {
            hudPanel.UpdateMilkImages(fruitType, fruitCount);
            return;
        }

        // BoostActivated is set before the HUD animation, which reads it when it ends.
        BoostActivated = true;
        hudPanel.ActivateBoostImage(fruitType, fruitCount);

        if (OnActivatedFruit != null)
            OnActivatedFruit(fruitType);

        // FruitType and BoostType pair up by position.
        mActivatedBoost = (BoostType)fruitType;
        PlayerController playerController = MainController.PlayerController;
        playerController.BoostStateMachine.StartBoost(mActivatedBoost);

        if (mActivatedBoost == BoostType.Fly)
            playerController.PlayerStateMachine.ChangeState(PlayerState.FlyStart);

        ClearFruits();
    }

    /// <summary>
    /// The kinds that may be laid on the road: all of them while the set is empty, else only the
    /// set's kind, so the set can be finished.
    /// </summary>
    public List<FruitType> GetActivatedFruits()
    {
        if (mCollectedFruits.Count == 0)
            return Enum.GetValues(typeof(FruitType)).Cast<FruitType>().ToList();

        return new List<FruitType> { mCollectedFruits[0] };
    }

    /// <summary>
    /// True while the Fly boost runs, so no junction is laid under a flying player.
    /// </summary>
    public bool CheckFlyFruitsForFly()
    {
        return BoostActivated && mActivatedBoost == BoostType.Fly;
    }

    /// <summary>
    /// Called when the running boost stops.
    /// </summary>
    public void BoostDisable()
    {
        BoostActivated = false;
    }

    /// <summary>
    /// Empties the set.
    /// </summary>
    public void ClearFruits()
    {
        mCollectedFruits.Clear();
    }
    #endregion
}
