/*
 * Holds the scene references to the path, camera and character controllers, plus the difficulty
 * durations that GameManager uses. Initialize passes the GameManager on to each of them.
 * FallPlayer, HitObstacle and CollectGold relay gameplay moments to subscribers of the matching
 * events.
 */
using System.Linq;
using UnityEngine;

public class MainController : BrateNixBehaviour
{
    /// <summary>
    /// Assigned at runtime by GameManager's character methods, which is why it is hidden in the
    /// inspector.
    /// </summary>
    [HideInInspector]
    public PlayerController PlayerController;

    public CameraCurveEffect CameraCurveEffect;

    public PathController PathController;

    public CameraFollow CameraFollow;

    public PlayerData[] PlayerDatas;

    /// <summary>
    /// Seconds each difficulty lasts before GameManager's Invoke chain moves to the next one.
    /// </summary>
    [Space]
    public float EasyGameDurationSec;

    public float MediumGameDurationSec;

    public float HardGameDurationSec;

    public event System.Action OnFallPlayer;

    public event System.Action OnHitObstacle;

    public event System.Action<int> OnCollectGold;

    public override void Initialize(GameManager gameManager, MainController mainController)
    {
        base.Initialize(gameManager, mainController);

        PathController.Initialize(GameManager, this);

        CameraCurveEffect.Initialize(GameManager, this);

        CameraFollow.Initialize(GameManager, this);

        // Every character's controller is initialized, including inactive ones.
        PlayerDatas.ToList().ForEach(o => { o.PlayerController.Initialize(GameManager, this); });
    }

    public void FallPlayer()
    {
        if (OnFallPlayer != null)
            OnFallPlayer();
    }

    public void HitObstacle()
    {
        // IsGrowUp is reset only when OnHitObstacle has a subscriber.
        if (OnHitObstacle != null)
        {
            OnHitObstacle();
            PlayerController.PlayerProperties.IsGrowUp = false;
        }
    }

    public void CollectGold(int gold)
    {
        if (OnCollectGold != null)
            OnCollectGold(gold);
    }
}
