/*
 * Holds the golds placed in one flying layout. ClearGoldList marks the group Disabled, disables
 * each gold and empties the list for reuse.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class FlyGoldGroup : MonoBehaviour
{

    public ObjectStatus ObjectStatus;
    public List<CollectableObjects> Golds = new List<CollectableObjects>();

    public void ClearGoldList()
    {
        ObjectStatus = ObjectStatus.Disabled;
        foreach (var item in Golds)
        {
            item.DisableObject();
        }
        Golds.Clear();
    }

}
