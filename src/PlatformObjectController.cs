/*
 * Object pools for everything placed on the path. Initialize creates empty lists and instantiates
 * every pooled object up front, parked far below the play area, so later code only moves and
 * toggles them. The Get methods hand out objects whose status is Disabled and, where written, fall
 * back to recycling Activated ones, preferring the lowest Index. Index is set on activation from
 * the Increase methods, as FlyGoldController does with IncreaseGoldIndex, so a lower Index means
 * an earlier activation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlatformObjectController : MonoBehaviour
{
    public PathController PathController { get; set; }
    public List<CollectableObjects> GoldList { get; set; }
    public List<CollectableObjects> MilkList { get; set; }
    public List<ObstacleObject> ObstacleList { get; set; }
    public List<FruitObject> FruitList { get; set; }
    public List<EnvironmentProperty> EnvironmentList { get; set; }

    public int GoldIndex { get; set; }
    public int ObstacleIndex { get; set; }
    public int FruitIndex { get; set; }
    public int EnvironmentIndex { get; set; }




    public Transform InstantiatePlatform;
    public CollectableObjects GoldObj;
    public CollectableObjects MilkObj;
    public List<ObstacleObject> ObstacleObjects;
    public List<FruitObject> BoostObjects;
    public List<EnvironmentProperty> EnvironmentMainRoadPrefabs;
    public List<EnvironmentProperty> EnvironmentSideCornerPrefabs;
    public List<EnvironmentProperty> EnvironmentSideOppositePrefabs;


    public void Initialize(PathController pathController)
    {
        PathController = pathController;
        GoldList = new List<CollectableObjects>();
        MilkList = new List<CollectableObjects>();
        ObstacleList = new List<ObstacleObject>();
        FruitList = new List<FruitObject>();
        EnvironmentList = new List<EnvironmentProperty>();

        // The lists must exist before these calls, which add to them. Environment pools are built
        // main, corner, then opposite, because the opposite step shuffles the whole
        // EnvironmentList and so must run last to mix all three kinds.
        InstantiateMilks();
        InstantiateGolds();
        InstantiateObstacles();
        InstantiateBoosts();
        InstantiateMainEnvironments();
        InstantiateCornerEnvironments();
        InstantiateOppositeEnvironments();
    }

    void InstantiateCornerEnvironments()
    {
        for (int i = 0; i < EnvironmentSideCornerPrefabs.Count; i++)
        {
            var env = Instantiate(EnvironmentSideCornerPrefabs[i], new Vector3(0, -2000f, 0), Quaternion.identity);
            env.Initialize(this);
            env.transform.SetParent(InstantiatePlatform);
            EnvironmentList.Add(env);
        }
    }

    void InstantiateOppositeEnvironments()
    {
        for (int i = 0; i < EnvironmentSideOppositePrefabs.Count; i++)
        {
            var env = Instantiate(EnvironmentSideOppositePrefabs[i], new Vector3(0, -2000f, 0), Quaternion.identity);
            env.Initialize(this);
            env.transform.SetParent(InstantiatePlatform);
            EnvironmentList.Add(env);
        }
        EnvironmentList.Shuffle();
    }

    void InstantiateMainEnvironments()
    {
        for (int i = 0; i < EnvironmentMainRoadPrefabs.Count; i++)
        {
            // Four copies of each main-road prefab, against one of each side prefab.
            for (int x = 0; x < 4; x++)
            {
                var env = Instantiate(EnvironmentMainRoadPrefabs[i], new Vector3(0, -2000f, 0), Quaternion.identity);
                env.Initialize(this);
                env.transform.SetParent(InstantiatePlatform);
                EnvironmentList.Add(env);
            }
        }
    }

    public int IncreaseGoldIndex()
    {
        // Increments before returning, so starting from 0 the first call yields 1.
        return GoldIndex += 1;
    }

    public int IncreaseEnvironmentIndex()
    {
        return EnvironmentIndex += 1;
    }

    public int IncreaseObstacleIndex()
    {
        return ObstacleIndex += 1;
    }

    public int IncreaseBoostIndex()
    {
        return FruitIndex += 1;
    }

    public int GetGoldIndex()
    {
        return GoldIndex;
    }

    public int GetEnvironmentIndex()
    {
        return EnvironmentIndex;
    }

    public int GetObstacleIndex()
    {
        return ObstacleIndex;
    }

    public int GetFruitIndex()
    {
        return FruitIndex;
    }

    void InstantiateMilks()
    {
        for (int i = 0; i < 4; i++)
        {
            var milk = Instantiate(MilkObj, new Vector3(0, -500, 0), Quaternion.identity);
            milk.transform.SetParent(InstantiatePlatform);
            MilkList.Add(milk);
        }
    }

    void InstantiateGolds()
    {
        // Fixed pool of 250 golds; each GoldInteraction is bound to this controller and to its own
        // CollectableObjects.
        for (int i = 0; i < 250; i++)
        {
            var gold = Instantiate(GoldObj, new Vector3(0, -500, 0), Quaternion.identity);
            gold.GetComponent<GoldInteraction>().Initialize(this, gold);
            gold.transform.SetParent(InstantiatePlatform);
            GoldList.Add(gold);
        }
    }

    void InstantiateObstacles()
    {
        for (int i = 0; i < ObstacleObjects.Count; i++)
        {
            // Seven copies per obstacle prefab, so three prefabs give 21 obstacles.
            for (int x = 0; x < 7; x++)
            {
                var obstacle = Instantiate(ObstacleObjects[i], new Vector3(0, -500, 0), Quaternion.identity);
                obstacle.transform.SetParent(InstantiatePlatform);
                ObstacleList.Add(obstacle);
            }
        }
        ObstacleList.Shuffle();
    }

    void InstantiateBoosts()
    {
        int count = (BoostObjects.Count * 4);
        for (int i = 0; i < count; i++)
        {
            // Cycles the prefabs: with 3 boost prefabs, count is 12 and i = 4 uses prefab 1,
            // giving four of each.
            var fruit = Instantiate(BoostObjects[i % BoostObjects.Count], new Vector3(0, -500, 0), Quaternion.identity);
            fruit.transform.SetParent(InstantiatePlatform);
            FruitList.Add(fruit);
        }
        FruitList.Shuffle();
    }

    public CollectableObjects GetMilk()
    {
        // A free milk is preferred; otherwise the one with the lowest Index is reused. Returns
        // null only when the pool is empty.
        CollectableObjects collect = MilkList.Where(o => o.ObjectStatus == ObjectStatus.Disabled).FirstOrDefault();
        if (collect == null)
        {
            collect = MilkList.OrderBy(o => o.Index).FirstOrDefault();
        }

        return collect;
    }

    public List<CollectableObjects> GetGolds(int count)
    {
        // Returns at most count disabled golds, in list order; it can return fewer, and callers
        // get only what was free.
        return GoldList.Where(o => o.ObjectStatus == ObjectStatus.Disabled).Take(count).ToList();
    }

    public List<CollectableObjects> GetGoldsOnFly(int count)
    {
        // Takes the first count golds whatever their status.
        return GoldList.Take(count).ToList();
    }

    public ObstacleObject GetObstacle(ObstacleType obstacleType)
    {
        // A disabled obstacle of the requested type is picked through Random(). If that yields
        // null, the one of that type with the lowest Index is reused.
        var obstacle = ObstacleList.Where(o => o.ObjectStatus == ObjectStatus.Disabled && o.ObstacleType == obstacleType).Random();
        if (obstacle == null)
        {
            obstacle = ObstacleList.OrderBy(a => a.Index).FirstOrDefault(o => o.ObstacleType == obstacleType);
        }

        return obstacle;
    }

    public List<FruitObject> GetBoost(int count)
    {
        List<FruitObject> fruits = null;
        // Returns null while a boost is active; otherwise only fruits of types BoostManager
        // reports as activated are handed out.
        if (!PathController.GameManager.BoostManager.BoostActivated)
        {
            var activatedFruits = PathController.GameManager.BoostManager.GetActivatedFruits();
            fruits = FruitList.Where(o => o.ObjectStatus == ObjectStatus.Disabled && activatedFruits.Contains(o.FruitType)).Take(count).ToList();
            int fruitCount = fruits.Count;
            // Shortfalls are topped up with Activated fruits of the lowest Index. For example,
            // count 3 with one free fruit adds up to two in-use ones; the result can still be
            // short.
            if (fruitCount != count)
            {
                int missingCount = count - fruitCount;
                var newFruits = FruitList.OrderBy(o => o.Index).Where(o => o.ObjectStatus == ObjectStatus.Activated && activatedFruits.Contains(o.FruitType)).Take(missingCount).ToList();
                fruits.AddRange(newFruits);
            }
        }
        
        return fruits;
    }

    public List<EnvironmentProperty> GetEnvironment(int count, EnviromentType enviromentType)
    {
        var envs = EnvironmentList.Where(o => o.ObjectStatus == ObjectStatus.Disabled && o.EnviromentType == enviromentType).Take(count).ToList();
        int envCount = envs.Count;
        // Same top-up as GetBoost, but in-use environments are taken in list order rather than by
        // Index.
        if (envCount != count)
        {
            int missingCount = count - envCount;
            var newEnv = EnvironmentList.Where(o => o.ObjectStatus == ObjectStatus.Activated && o.EnviromentType == enviromentType).Take(missingCount).ToList();
            envs.AddRange(newEnv);
        }
        return envs;
    }

    public List<EnvironmentProperty> GetEnvironmentRandom(int count, EnviromentType enviromentType)
    {
        var envs = EnvironmentList.Where(o => o.EnviromentType == enviromentType && o.ObjectStatus == ObjectStatus.Disabled).ToList();
        // Falls back to every environment of the type when none is free. Which ones come first
        // depends on list order, which the shuffles set.
        if (envs.Count == 0)
        {
            envs = EnvironmentList.Where(o => o.EnviromentType == enviromentType).ToList();
        }

        return envs.Take(count).ToList();
    }

    public void ClearMilkInEnvironment()
    {
        // Only objects currently Activated are disabled; fruits run their own glow animation
        // before being parked.
        foreach (var item in FruitList)
        {
            if (item.ObjectStatus == ObjectStatus.Activated)
            {
                item.DisableObject();
            }
        }
    }

    public void ClearGrowBoostInEnvironment()
    {
        foreach (var item in MilkList)
        {
            if (item.ObjectStatus == ObjectStatus.Activated)
            {
                item.DisableObject();
            }
        }
    }

    public void ShuffleLists()
    {
        // Runs as a coroutine, so this component's GameObject must be active for it to start.
        StartCoroutine(ShuffleListtOneByOne());
    }

    IEnumerator ShuffleListtOneByOne()
    {
        // The three shuffles are spread over about 0.2 s, 0.1 s apart, rather than done in one
        // frame.
        EnvironmentList.Shuffle();
        yield return new WaitForSeconds(0.1f);
        ObstacleList.Shuffle();
        yield return new WaitForSeconds(0.1f);
        FruitList.Shuffle();
    }

}
