/*
 * Handles collecting one pooled gold. CollectGold adds the count to the run's CoinCollected, then
 * either flies the gold toward the player when the magnet is on or disables it at once.
 */
using UnityEngine;

public class GoldInteraction : BrateNixBehaviour
{

    public PlatformObjectController PlatformObjectController { get; set; }
    public CollectableObjects CollectableObjects { get; set; }


    public Transform ShineEffectPosition;
    public Transform GoldPosition;
    Vector3 mStartedGoldPosition, mStartedShineEffectPosition;


    public MainController MainController { get { return PlatformObjectController.PathController.MainController; } }



    public void Initialize(PlatformObjectController platformObjectController, CollectableObjects collectableObjects)
    {
        PlatformObjectController = platformObjectController;
        CollectableObjects = collectableObjects;

        // Saved so DisableObject can put the gold and shine children back after a magnet flight
        // moves them.
        mStartedGoldPosition = GoldPosition.localPosition;
        mStartedShineEffectPosition = ShineEffectPosition.localPosition;
    }

    public void CollectGold(int count)
    {
        PlatformObjectController.PathController.GameManager.GameData.CoinCollected += count;
        if (MainController.PlayerController.BoostMagnet.MagnetActive)
        {
            // DisableObject is passed as the finish callback, which restores both child positions
            // before disabling.
            CollectableObjects.StartPathAnimation(MainController.PlayerController, 0f, DisableObject);
        }
        else
        {
            CollectableObjects.DisableObjectWhenPlayerCollected();
        }
    }

    void DisableObject()
    {
        GoldPosition.localPosition = mStartedGoldPosition;
        ShineEffectPosition.localPosition = mStartedShineEffectPosition;
        CollectableObjects.DisableObjectWhenPlayerCollected();
    }

}
