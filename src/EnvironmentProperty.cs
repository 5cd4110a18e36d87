/*
 * Wraps a pooled environment piece. Initialize marks it disabled and stores the controller;
 * disabling moves it back under the controller's InstantiatePlatform transform before the base
 * class deactivates it.
 */
using UnityEngine;

public class EnvironmentProperty : PlatformObject
{
    public PathPropertyType PathPropertyType;

    public EnviromentType EnviromentType;

    private PlatformObjectController mPlatformObjectController;

    public void Initialize(PlatformObjectController platformObjectController)
    {
        ObjectStatus = ObjectStatus.Disabled;

        mPlatformObjectController = platformObjectController;
    }

    public override void ActiveObject(int index)
    {
        base.ActiveObject(index);
    }

    public override void DisableObject()
    {
        // Reparenting comes before base.DisableObject, and it needs Initialize to have run first,
        // otherwise mPlatformObjectController is null here.
        base.transform.SetParent(mPlatformObjectController.InstantiatePlatform);

        base.DisableObject();
    }
}
