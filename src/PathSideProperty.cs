/*
 * Adds a corner piece to the road. On activation it becomes the controller's current side path,
 * pauses further spawning, and places two corner environments and one opposite environment.
 * TurnOnSidePath later picks one of EndPositions as the exit. Its own environment list is disabled
 * and emptied before the base parking.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathSideProperty : PathProperty
{
    public Transform[] EndPositions;

    public Transform TweenLeftEnd;
    public Transform TweenRightEnd;

    public Transform RightCornerPoint;
    public Transform LeftCornerPoint;
    public Transform OppositePoint;

    protected List<EnvironmentProperty> mEnviroments2 = new List<EnvironmentProperty>();

    public override void ActiveMode(Vector3 startedPosition, PathPropertyType pathPropertyType)
    {
        // Any previous side path is parked first, so at most one stays current.
        mPathController.PassiveAllSidePaths();
        mPathController.SetCurrentSidePath(this);
        // This stays set until TurnOnSidePath clears it.
        mPathController.StopNextPath = true;
        FillEnviroment();

        base.ActiveMode(startedPosition, pathPropertyType);
    }

    private void FillEnviroment()
    {
        // Index 0 goes to the right corner and index 1 to the left; the right one is turned an
        // extra 180 degrees.
        var cornerEnvirements = mPathController.PlatformObjectController.GetEnvironmentRandom(2, EnviromentType.Corner);
        mEnviroments2.AddRange(cornerEnvirements);

        //Corners
        var cornerR = cornerEnvirements[0];
        cornerR.ObjectStatus = ObjectStatus.Activated;
        cornerR.transform.SetParent(RightCornerPoint.parent);
        cornerR.transform.position = RightCornerPoint.transform.position;
        cornerR.transform.eulerAngles = new Vector3(0, 180 + RightCornerPoint.eulerAngles.y, 0);

        var cornerL = cornerEnvirements[1];
        cornerL.ObjectStatus = ObjectStatus.Activated;
        cornerL.transform.SetParent(LeftCornerPoint.parent);
        cornerL.transform.position = LeftCornerPoint.transform.position;
        cornerL.transform.eulerAngles = new Vector3(0, 0 + LeftCornerPoint.eulerAngles.y, 0);

        var oppositeEnvirement = mPathController.PlatformObjectController.GetEnvironmentRandom(1, EnviromentType.Opposite);
        mEnviroments2.AddRange(oppositeEnvirement);

        var opposite = oppositeEnvirement[0];
        opposite.ObjectStatus = ObjectStatus.Activated;
        opposite.transform.SetParent(OppositePoint.parent);
        opposite.transform.position = OppositePoint.transform.position;
        opposite.transform.eulerAngles = new Vector3(0, 0 + OppositePoint.eulerAngles.y, 0);
    }

    public override void PassiveMode()
    {
        // These objects are not in PlatformObjectList, so they are disabled here rather than in
        // PlayerLeftPath.
        mEnviroments2.ForEach(o =>
        {
            o.DisableObject();
        });

        mEnviroments2.Clear();

        base.PassiveMode();
    }
}
