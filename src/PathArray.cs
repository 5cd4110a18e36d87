/*
 * Fills a path segment with pooled objects. SetPathObjects picks a group of spawn points for the
 * current difficulty when the path has none yet. It places milk, gold and fruit boosts only when
 * player properties are missing or FlyEnd is set, but it always places obstacles. Each object
 * comes from the PlatformObjectController, is activated with a running index, parented to the
 * path, moved to its point, given the path's rotation and added to path.PlatformObjectList. Fruit
 * objects are also tracked here so they can all be disabled when BoostManager raises
 * OnActivatedFruit. Initialize must run first, and OnDestory removes the subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PathArray
{
    protected int PathLenght = 5;
    private PathController mPathController;
    /// <summary>
    /// Running index passed to each milk's ActiveObject; it only grows.
    /// </summary>
    private int mMilkIndex;
    /// <summary>
    /// Holds the fruit objects placed by SetupFruitForOneLane until DisableMilks clears them.
    /// </summary>
    private List<FruitObject> mMilkList { get; set; }

    public void Initialize(PathController pathController)
    {
        mPathController = pathController;

        mMilkList = new List<FruitObject>();

        // Needs BoostManager already assigned on the GameManager.
        mPathController.GameManager.BoostManager.OnActivatedFruit += ActivatedBoost;
    }

    private void ActivatedBoost(FruitType obj)
    {
        DisableMilks();
    }

    private void SetupMilkForOneLane(PathProperty path)
    {
        // Milk is skipped while the player is grown up. Only the first Milk point is used, so a
        // lane gets at most one milk.
        if (mPathController.MainController.PlayerController.PlayerProperties == null ||
            !mPathController.MainController.PlayerController.PlayerProperties.IsGrowUp)
        {
            var milkPosition = path.Points.FirstOrDefault(o => o.ObjectType == IncludeObjectType.Milk);
            if (milkPosition != null)
            {
                // A null result from the pool means no milk is placed on this lane.
                CollectableObjects milk = mPathController.PlatformObjectController.GetMilk();
                if (milk != null)
                {
                    milk.ActiveObject(mMilkIndex++);
                    milk.transform.SetParent(path.transform);
                    milk.transform.position = milkPosition.transform.position;
                    milk.transform.eulerAngles = path.transform.eulerAngles;
                    path.PlatformObjectList.Add(milk);
                }
            }
        }
    }

    private void SetupGoldsForOneLane(PathProperty path)
    {
        var Golds = path.Points.Where(o => o.ObjectType == IncludeObjectType.Gold).ToList();
        if (Golds != null && Golds.Count > 0)
        {
            List<CollectableObjects> goldsList = mPathController.PlatformObjectController.GetGolds(Golds.Count);

            // Loops over the returned list and pairs returned gold i with point i.
            for (int i = 0; i < goldsList.Count; i++)
            {
                CollectableObjects gold = goldsList[i];

                gold.ActiveObject(mPathController.PlatformObjectController.IncreaseGoldIndex());
                gold.transform.SetParent(path.transform);
                gold.transform.position = Golds[i].transform.position;
                path.PlatformObjectList.Add(gold);
                gold.transform.eulerAngles = path.transform.eulerAngles;
                // Staggers the spin start times: 0, 0.15 and 0.3 s for the first three golds.
                float timeOffset = i * 0.15f;
                gold.StartRotateAnimation( timeOffset);
            }
        }
    }

    private void SetupObstacleForOneLane(PathProperty path)
    {
        var obstacles = path.Points.Where(o => o.ObjectType == IncludeObjectType.Obstacle).ToList();
        if (obstacles != null && obstacles.Count > 0)
        {
            foreach (PointProperty obstacle in obstacles)
            {
                ObstacleObject result = mPathController.PlatformObjectController.GetObstacle(obstacle.ObstacleType);

                // Unity's bool conversion is false for null or destroyed objects, so a missing
                // obstacle is skipped.
                if (result)
                {
                    result.ActiveObject(mPathController.PlatformObjectController.IncreaseObstacleIndex());
                    result.transform.SetParent(path.transform);
                    result.transform.position = obstacle.transform.position;
                    result.transform.eulerAngles = path.transform.eulerAngles;
                    path.PlatformObjectList.Add(result);
                }
            }
        }
    }

    private void SetupFruitForOneLane(PathProperty path)
    {
        // No fruits are placed while a boost is active.
        if (!mPathController.GameManager.BoostManager.BoostActivated)
        {
            // Selects the Boost points on the path.
            var milks= path.Points.Where(o => o.ObjectType == IncludeObjectType.Boost).ToList();
            if (milks != null && milks.Count > 0)
            {
                List<FruitObject> fruits = mPathController.PlatformObjectController.GetBoost(milks.Count);
                if (fruits != null)
                {
                    // Tracked before placement, so DisableMilks reaches them.
                    mMilkList.AddRange(fruits);
                    for (int i = 0; i < milks.Count; i++)
                    {
                        FruitObject milk = fruits[i];

                        milk.ActiveObject(mPathController.PlatformObjectController.IncreaseBoostIndex());
                        milk.transform.SetParent(path.transform);
                        milk.transform.position = milks[i].transform.position;
                        milk.transform.eulerAngles = path.transform.eulerAngles;
                        path.PlatformObjectList.Add(milk);
                    }
                }
            }
        }
    }

    public void DisableMilks()
    {
        // Disables every tracked fruit, then forgets them. The same call runs when a boost is
        // activated.
        mMilkList.ForEach(o => o.DisableObject());
        mMilkList.Clear();
    }

    public void SetPathObjects(PathProperty path)
    {
        // A group is chosen only when the path has no points yet. Later calls reuse the existing
        // points.
        if (path.Points.Count == 0)
        {
            Difficulty pathDifficulty = mPathController.GameManager.GameDifficulty;


            GroupProperty randomGroup = null;

            switch (pathDifficulty)
            {
                case Difficulty.Easy:
                    // One random group is taken from the list for the current difficulty.
                    randomGroup = path.EasyGroups.Random();
                    break;
                case Difficulty.Medium:
                    randomGroup = path.MediumGroups.Random();
                    break;
                case Difficulty.Hard:
                    randomGroup = path.HardGroups.Random();
                    break;
                case Difficulty.Expert:
                    randomGroup = path.ExpertGroups.Random();
                    break;
            }


            // An InitialRoad ignores the difficulty pick and uses the first PathGroups entry
            // tagged Difficulty.Initial.
            if (path.PathPropertyType != PathPropertyType.InitialRoad)
            {
                path.Points = randomGroup.GetComponentsInChildren<PointProperty>().ToList();
            }
            else
            {
                randomGroup = path.PathGroups.FirstOrDefault(o => o.Difficulty == Difficulty.Initial);
                path.Points = randomGroup.GetComponentsInChildren<PointProperty>().ToList();
            }
        }

        // Collectables are placed only when player properties are missing or FlyEnd is true, but
        // obstacles are always placed.
        if (mPathController.MainController.PlayerController.PlayerProperties == null || mPathController.FlyEnd)
        {
            SetupMilkForOneLane(path);

            SetupGoldsForOneLane(path);

            SetupFruitForOneLane(path);
        }

        SetupObstacleForOneLane(path);
    }

    /// <summary>
    /// Places collectables without the FlyEnd check, group choice or obstacles, so path.Points must
    /// already be filled.
    /// </summary>
    public void OverridePathObjects(PathProperty path)
    {
        SetupMilkForOneLane(path);

        SetupGoldsForOneLane(path);

        SetupFruitForOneLane(path);
    }

    public void SetFirstPointObstacle(ObjectLane lane, PathProperty path)
    {
    }

    /// <summary>
    /// PathArray is not a MonoBehaviour, so its owner must call this. It removes the handler added
    /// in Initialize after checking each link in the chain for null.
    /// </summary>
    public void OnDestory()
    {
        if (mPathController != null && mPathController.GameManager != null &&
            mPathController.GameManager.BoostManager != null)
        {
            mPathController.GameManager.BoostManager.OnActivatedFruit -= ActivatedBoost;
        }
    }
}
