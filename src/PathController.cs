/*
 * Builds and recycles the road pieces of an endless run. Initialize creates a fixed pool once:
 * four main roads, one initial road and one side road. After that, pieces are activated end to end
 * at the end point of the newest piece and parked again when they are old. PlayerLeftThePath
 * drives the loop: it picks main or side by chance, and NextWay activates the next piece. A side
 * road sets StopNextPath, which pauses spawning until TurnOnSidePath picks a turn, rotates the
 * pieces that follow and resumes. mTotalPathCount supplies each piece's Index, and ActivatedPaths
 * holds live main roads so they can be removed oldest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PathController : BrateNixBehaviour

{
    public Transform InstantiatePaths;

    public PlatformObjectController PlatformObjectController;

    public PathRotationType PathRotationType;

    public int CurrentPathRotation = 0;

    public PathProperty PathMainRoad;
    public PathProperty PathSideRoad;

    List<PathProperty> mPathPropertyList = new List<PathProperty>();

    /// <summary>
    /// Counts pieces whose ActiveMode ran; ChooseOne resets it to zero when it picks a side road.
    /// </summary>
    private const int SidePathAfterMinPathCount = 8;
    private int mRepeatPathCount;

    private PathArray mPathArray;

    public FlyGoldController FlyGoldController;

    private int mTotalPathCount { get; set; }

    /// <summary>
    /// Main roads placed since the last side road; the oldest-piece removal in NextWay is keyed on
    /// it.
    /// </summary>
    private int mPathCount;

    public int PlayerArrivedCount { get; set; }

    public bool StopNextPath { get; set; }

    public PathSideProperty CurrentSidePath { get; set; }

    public List<PathProperty> ActivatedPaths { get; set; }

    public bool FlyEnd { get; set; }

    public override void Initialize(GameManager gameManager, MainController mainController)
    {
        base.Initialize(gameManager, mainController);

        // The pool must exist before PlatformObjectController is initialized. ActivatedPaths must
        // exist before the first roads are laid, because ActiveMode of a main road adds itself to
        // that list.
        mPathArray = new PathArray();
        mPathArray.Initialize(this);
        InstantiateMainPath();
        InstantiateSidePath();

        PlatformObjectController.Initialize(this);

        ActivatedPaths = new List<PathProperty>();

        CreatWaysAtFirstLoading();
    }

    public void RespawnAfterFly()
    {
        // The initial road is skipped. Index order refills the oldest piece first, and the
        // IsFilledObjectAfterFly flag limits each activation to one refill; ActiveMode and
        // DisableOldPath clear the flag again.
        var paths = ActivatedPaths.Where(p => p.PathPropertyType != PathPropertyType.InitialRoad).OrderBy(o => o.Index).ToList();
        foreach (var path in paths)
        {
            if (path.ObjectStatus == ObjectStatus.Activated)
            {
                if (!path.IsFilledObjectAfterFly)
                {
                    path.IsFilledObjectAfterFly = true;
                    mPathArray.OverridePathObjects(path);
                }
            }
        }
    }

    private void CreatWaysAtFirstLoading()
    {
        FlyEnd = true;

        InitializeFirstPoint();

        GetMainPathObject();
    }

    private void InitializeFirstPoint()
    {
        // Only one initial road is pooled, so Random always returns that one. It is placed at the
        // world origin and, not being MainRoad, never enters ActivatedPaths.
        PathProperty pathProperty = mPathPropertyList.Where(p => p.PathPropertyType == PathPropertyType.InitialRoad).Random();
        pathProperty.ActiveMode(Vector3.zero, PathPropertyType.InitialRoad);

        if (pathProperty.PathGroups.Count > 0)
        {
            mPathArray.SetPathObjects(pathProperty);
        }
    }

    public void DisableFirstPath()
    {
        var firstPath = mPathPropertyList.FirstOrDefault(p => p.PathPropertyType == PathPropertyType.InitialRoad);
        if (firstPath.ObjectStatus == ObjectStatus.Activated)
        {
            // Invoke finds the method by its name string, so renaming CloseInitialPath breaks this
            // call silently. The 0.1 second delay defers the parking.
            Invoke("CloseInitialPath", 0.1f);
        }
    }

    private void CloseInitialPath()
    {
        var firstPath = mPathPropertyList.FirstOrDefault(p => p.PathPropertyType == PathPropertyType.InitialRoad);

        firstPath.PassiveMode();
        firstPath.gameObject.SetActive(false);
    }

    public void PlayerLeftThePath(PathProperty pathProperty)
    {
        pathProperty.PlayerLeftPath();

        // While a side road waits for a turn, StopNextPath is true and leaving a piece spawns
        // nothing.
        if (!StopNextPath)
        {
            PathPropertyType path = ChooseOne();
            NextWay(path);
        }
    }

    private void DisableOldPath()
    {
        // Lowest Index is the oldest live main road. It is parked and dropped from ActivatedPaths.
        var path = ActivatedPaths.OrderBy(o => o.Index).FirstOrDefault();
        path.IsFilledObjectAfterFly = false;
        var index = ActivatedPaths.IndexOf(path);
        path.PassiveMode();
        ActivatedPaths.RemoveAt(index);
    }

    public void NextWay(PathPropertyType path)
    {
        switch (path)
        {
            case PathPropertyType.MainRoad:
                mPathCount++;
                GetMainPathObject();

                // The count climbs 1, 2, 3, so the oldest piece starts to go on the third
                // consecutive main road, one second after it spawns.
                if (mPathCount > 2)
                {
                    Invoke("DisableOldPath", 1f);
                }

                break;

            case PathPropertyType.SideRoad:

                if (!GameManager.BoostManager.CheckFlyFruitsForFly())
                {
                    // Setting -1 here delays removal: the main roads after the side road count 0,
                    // 1, 2, 3, and only the fourth one parks the oldest piece.
                    mPathCount = -1;
                    GetSidePathObject();
                    DisableFirstPath();
                    PlatformObjectController.ShuffleLists();
                }
                else
                {
                    // When the BoostManager check returns true, no side road is placed and a main
                    // road is placed instead.
                    NextWay(PathPropertyType.MainRoad);
                }

                break;
        }
    }

    private PathPropertyType ChooseOne()
    {
        var selectWay = PathPropertyType.MainRoad;

        // Range(0, 100) returns 0 to 99. The 90 values below 90 give enum value 0 and the other 10
        // give value 2, which is cast to PathPropertyType.
        int percent = UnityEngine.Random.Range(0, 100);
        switch (percent)
        {
            case int n when (n < 90):
                percent = 0;
                break;

            default:
                percent = 2;
                break;
        }

        selectWay = (PathPropertyType)percent;

        if (selectWay == PathPropertyType.SideRoad)
        {
            mRepeatPathCount = 0;
        }

        return selectWay;
    }

    public void GetTwoWaysPathObject()
    {
    }

    public void GetSidePathObject()
    {
        // The anchor is the pool piece with the highest Index, whatever its status; the side road
        // starts at its end point.
        var path = mPathPropertyList.OrderByDescending(o => o.Index).FirstOrDefault();
        var sidePath = mPathPropertyList.FirstOrDefault(p => p.PathPropertyType == PathPropertyType.SideRoad && p.ObjectStatus == ObjectStatus.Disabled);

        if (sidePath == null)
        {
            // If no side road is disabled, the lowest-index side road is reused even though it is
            // active.
            sidePath = mPathPropertyList.OrderBy(a => a.Index).FirstOrDefault(p => p.PathPropertyType == PathPropertyType.SideRoad);
        }

        sidePath.ActiveMode(path.EndPosition.position, PathPropertyType.SideRoad);
    }

    public void GetMainPathObject()
    {
        PathProperty lastPath = null;

        var path = mPathPropertyList.Where(p => p.ObjectStatus == ObjectStatus.Activated).OrderByDescending(o => o.Index).FirstOrDefault();

        // Candidates are parked main roads of the current game difficulty, and one is picked at
        // random. If none is parked, the lowest-index main road of that difficulty is reused.
        var paths = mPathPropertyList.Where(p => p.PathPropertyType == PathPropertyType.MainRoad && p.ObjectStatus == ObjectStatus.Disabled && p.Difficulty == GameManager.GameDifficulty);
        if (paths != null)
        {
            if (paths.Count() > 0) {
                lastPath = paths.Random();
            }
        }

        if (lastPath == null)
        {
            lastPath = mPathPropertyList.OrderBy(o => o.Index).FirstOrDefault(p => p.PathPropertyType == PathPropertyType.MainRoad && p.Difficulty == GameManager.GameDifficulty);
        }

        // Without any active piece, the road starts at the world origin.
        Vector3 pos = Vector3.zero;

        if (path != null)
        {
            pos = path.EndPosition.position;
        }

        lastPath.ActiveMode(pos, PathPropertyType.MainRoad);

        if (lastPath.PathGroups.Count > 0)
        {
            mPathArray.SetPathObjects(lastPath);
        }
    }

    public void SetPathDifficulty(Difficulty difficulty)
    {
        mPathPropertyList.ForEach(o => o.Difficulty = difficulty);
    }

    public void IncreaseRepeatPathCount()
    {
        mRepeatPathCount++;
        IncreaseTotalPathCount();
    }

    public void IncreaseTotalPathCount()
    {
        mTotalPathCount++;
    }

    public int GetTotalPathCount()
    {
        return mTotalPathCount;
    }

    public void TurnOnSidePath(PathSideType pathSide)
    {
        var sidePath = GetCurrentSidePath();

        // The side value's integer is used as an index into EndPositions. The chosen point becomes
        // EndPosition, so the next main road attaches at that exit.
        var rotationPos = sidePath.EndPositions[(int)pathSide];

        sidePath.EndPosition = rotationPos;
        StopNextPath = false;

        if (pathSide == PathSideType.Left)
        {
            SetCurrentPathRotation(PathRotationType.Left);
        }
        else if (pathSide == PathSideType.Right)
        {
            SetCurrentPathRotation(PathRotationType.Right);
        }

        // Main roads behind the corner are parked before FruitPath lays the first road after the
        // turn.
        PassiveAllMainPaths();
        FruitPath();
    }

    protected void PassiveAllMainPaths()
    {
        mPathPropertyList.Where(o => o.ObjectStatus == ObjectStatus.Activated && o.PathPropertyType == PathPropertyType.MainRoad).ToList().ForEach(p =>
        {
            p.PassiveMode();
        });
    }

    public void PassiveAllSidePaths()
    {
        if (CurrentSidePath != null)
        {
            CurrentSidePath.PassiveMode();
        }
    }

    public void PassiveAllPathsAndEnviroments()
    {
        mPathPropertyList.ForEach(p =>
        {
            p.PassiveMode();
        });

        PlatformObjectController.EnvironmentList.ForEach(o =>
        {
            o.DisableObject();
        });
    }

    public void SetCurrentSidePath(PathSideProperty path)
    {
        CurrentSidePath = path;
    }

    public PathSideProperty GetCurrentSidePath()
    {
        return CurrentSidePath;
    }

    public void FruitPath()
    {
        NextWay(PathPropertyType.MainRoad);
    }

    public int GetCurrentPathRotation()
    {
        return CurrentPathRotation;
    }

    public void SetCurrentPathRotation(PathRotationType rotation)
    {
        // Each turn adds the enum's integer value to a running yaw. ActiveMode uses that yaw as
        // the Y Euler angle of every piece placed afterwards.
        CurrentPathRotation += (int)rotation;
    }

    public void InstantiateMainPath()
    {
        // Four main roads and the initial road all come from the PathMainRoad prefab; only the
        // type set here tells them apart.
        for (int i = 0; i < 4; i++)
        {
            PathProperty go;

            go = Instantiate(PathMainRoad);

            go.Initialize(this);
            go.PathPropertyType = PathPropertyType.MainRoad;
            go.transform.SetParent(InstantiatePaths);

            mPathPropertyList.Add(go);
        }

        PathProperty goInitial;

        goInitial = Instantiate(PathMainRoad);

        goInitial.Initialize(this);
        goInitial.PathPropertyType = PathPropertyType.InitialRoad;
        goInitial.transform.SetParent(InstantiatePaths);

        mPathPropertyList.Add(goInitial);
    }

    public void InstantiateSidePath()
    {
        // The single side road starts inactive, and ActiveMode switches it on. Its type is not set
        // here, so the side-road lookups depend on the type it carries from the prefab.
        for (int i = 0; i < 1; i++)
        {
            PathProperty go;

            go = Instantiate(PathSideRoad);
            go.gameObject.SetActive(false);

            go.Initialize(this);
            go.transform.SetParent(InstantiatePaths);

            mPathPropertyList.Add(go);
        }
    }

    public void RestartGame()
    {
        // Parks every piece and environment and clears the turn yaw and the spawn pause before
        // laying the opening roads again.
        PlatformObjectController.ShuffleLists();
        PassiveAllPathsAndEnviroments();

        CurrentPathRotation = 0;

        StopNextPath = false;
        CreatWaysAtFirstLoading();
    }

    public PathProperty GetEasyPlatform()
    {
        // These pick a random pool piece of any type with the given difficulty.
        return mPathPropertyList.Where(o => o.Difficulty == Difficulty.Easy).ToList().Random();
    }

    public PathProperty GetMediumPlatform()
    {
        return mPathPropertyList.Where(o => o.Difficulty == Difficulty.Medium).ToList().Random();
    }

    public PathProperty GetHardPlatform()
    {
        return mPathPropertyList.Where(o => o.Difficulty == Difficulty.Hard).ToList().Random();
    }

    public PathProperty GetExpertPlatform()
    {
        return mPathPropertyList.Where(o => o.Difficulty == Difficulty.Expert).ToList().Random();
    }
}
