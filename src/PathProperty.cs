/*
 * Represents one pooled road piece. Initialize sets up its lists once and splits PathGroups by
 * difficulty. ActiveMode places the piece, stamps its Index from the controller's total count,
 * dresses it with environment objects and re-enables collisions. PassiveMode and PlayerLeftPath
 * hide it and release the objects it placed. PlatformObjectList records every object placed on the
 * piece, so leaving the piece can disable them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PathProperty : BrateNixBehaviour
{
    protected PathController mPathController;
    public Difficulty Difficulty;
    public PathPropertyType PathPropertyType;
    public ObjectStatus ObjectStatus;

    public int Index { get; set; }
    public int Size;

    public Transform StartPosition;
    public Transform EndPosition;

    protected List<BoxCollider> mColliders { get; set; }

    public List<PlatformObject> PlatformObjectList { get; set; }

    public List<GroupProperty> PathGroups;

    public List<GroupProperty> EasyGroups { get; set; }
    public List<GroupProperty> MediumGroups { get; set; }
    public List<GroupProperty> HardGroups { get; set; }
    public List<GroupProperty> ExpertGroups { get; set; }

    public List<PointProperty> Points { get; set; }

    public List<Transform> EnviromentRightPoints;
    public List<Transform> EnviromentLeftPoints;

    protected List<EnvironmentProperty> mEnviroments;

    public bool IsFilledObjectAfterFly { get; set; }

    public void Initialize(PathController pathController)
    {
        IsFilledObjectAfterFly = false;
        mPathController = pathController;
        mColliders = new List<BoxCollider>();
        PlatformObjectList = new List<PlatformObject>();
        Points = new List<PointProperty>();

        mEnviroments = new List<EnvironmentProperty>();

        SetGroupPoints();
    }

    private void SetGroupPoints()
    {
        // The split is computed once at Initialize, so later changes to PathGroups do not reach
        // these lists.
        EasyGroups = PathGroups.Where(p => p.Difficulty == Difficulty.Easy).ToList();

        MediumGroups = PathGroups.Where(p => p.Difficulty == Difficulty.Medium).ToList();

        HardGroups = PathGroups.Where(p => p.Difficulty == Difficulty.Hard).ToList();

        ExpertGroups = PathGroups.Where(p => p.Difficulty == Difficulty.Expert).ToList();
    }

    public void SetPathProperties(int index)
    {
        IsFilledObjectAfterFly = false;
        Index = index;
        ObjectStatus = ObjectStatus.Activated;
    }

    /// <summary>
    /// Disabled colliders are remembered so that OpenCollider can enable them again on the next
    /// activation.
    /// </summary>
    public void CloseColliders(BoxCollider col)
    {
        mColliders.Add(col);
        col.enabled = false;
    }

    public void OpenCollider()
    {
        if (mColliders != null)
        {
            if(mColliders.Count > 0)
            {
                mColliders.ForEach(o =>
                {
                    o.enabled = true;
                });
                
                mColliders.Clear();
            }
        }
    }

    public virtual void PassiveMode()
    {
        ObjectStatus = ObjectStatus.Disabled;
        mEnviroments.Clear();
        // A parked piece is moved far below the play area rather than deactivated.
        transform.position = new Vector3(0, -900, 0);
        PlayerLeftPath();
    }

    public virtual void ActiveMode(Vector3 startedPosition, PathPropertyType pathPropertyType)
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        IsFilledObjectAfterFly = false;
        FillEnvironment();

        OpenCollider();

        SetPathProperties(mPathController.GetTotalPathCount());

        mPathController.IncreaseRepeatPathCount();

        // The controller's running turn yaw becomes this piece's Y rotation before it is placed at
        // startedPosition.
        var pos = new Vector3(0, mPathController.GetCurrentPathRotation(), 0);

        gameObject.transform.localEulerAngles = pos;

        gameObject.transform.position = startedPosition;

        Index = mPathController.GetTotalPathCount();

        if (pathPropertyType == PathPropertyType.MainRoad)
        {
            mPathController.ActivatedPaths.Add(this);
        }
    }

    private void FillEnvironment()
    {
        // Ten Main environments are requested. Right points and then left points take them in
        // order through one shared counter, so the two point lists together must not outnumber
        // them.
        var environments = mPathController.PlatformObjectController.GetEnvironment(10, EnviromentType.Main);
        mEnviroments.AddRange(environments);
        int i = 0;
        foreach (var obj in EnviromentRightPoints)
        {
            var go = environments[i];

            go.ActiveObject(mPathController.PlatformObjectController.IncreaseEnvironmentIndex());
            go.transform.SetParent(obj.transform.parent);
            go.transform.position = obj.transform.position;
            // Right-side objects are turned 180 degrees from their point's yaw; left-side objects
            // keep the point's yaw.
            go.transform.eulerAngles = new Vector3(0, 180 + obj.transform.eulerAngles.y, 0);
            PlatformObjectList.Add(go);
            i++;
        }

        foreach (var obj in EnviromentLeftPoints)
        {
            var go = environments[i];

            go.ActiveObject(mPathController.PlatformObjectController.IncreaseEnvironmentIndex());
            go.transform.SetParent(obj.transform.parent);
            go.transform.position = obj.transform.position;
            go.transform.eulerAngles = new Vector3(0, obj.transform.eulerAngles.y, 0);
            PlatformObjectList.Add(go);
            i++;
        }
    }

    public void PlayerLeftPath()
    {
        if (PlatformObjectList != null)
        {
            if (PlatformObjectList.Count > 0)
            {
                foreach (var obj in PlatformObjectList)
                {
                    var closeObject = false;
                    // While the player flies, gold objects stay active. Only activated non-gold
                    // objects are disabled, and then both lists are emptied.
                    if (mPathController.MainController.PlayerController.PlayerProperties.IsFly)
                    {
                        var gold = obj.GetComponent<GoldInteraction>();
                        if(gold != null)
                        {
                            closeObject = true;
                        }
                    }

                    if (!closeObject)
                    {
                        if (obj.ObjectStatus == ObjectStatus.Activated)
                        {
                            obj.DisableObject();
                        }
                    }
                }
                PlatformObjectList.Clear();
                Points.Clear();
            }
        }
    }
}
