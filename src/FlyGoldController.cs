/*
 * Lays out chains of collectable gold in the air during a flight. StartSystem hides every pooled
 * gold, then positions two FlyGoldGroup templates and fills each group's PointProperty points with
 * disabled golds from the pool. The last gold placed becomes the anchor where the next group
 * begins. NextGolds recycles the group the player reached and places another disabled group at
 * that anchor. StopSystem clears all groups and the anchor, so the next flight starts from the
 * player again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlyGoldController : MonoBehaviour
{

	public List<FlyGoldGroup> Groups;

	private float mHeight;

	private PlayerController mPlayerController { get; set; }
	private Vector3? LastTransform { get; set; } = null;

	public void StartSystem(PlayerController playerController, float height)
	{
		mPlayerController = playerController;
		mPlayerController.MainController.PathController.PlatformObjectController.GoldList.ForEach(o => { o.DisableObject(); });

		mHeight = height;
		Groups.Shuffle();

		var groups = Groups.Take(2).ToList();
		for (int i = 0; i < groups.Count; i++)
		{
			// Only the first group of a fresh flight is placed relative to the player; later
			// groups continue from the previous group's last gold. The directional branches
			// replace one horizontal coordinate with PlayerPathPositions.y.
			if (LastTransform == null)
			{
				groups[i].transform.position = mPlayerController.FlyGoldStartPosition.position + new Vector3(0, mHeight, 0);
				groups[i].transform.localEulerAngles = mPlayerController.transform.eulerAngles;

				if (playerController.DirectionX == 1)
				{
					float posX = playerController.PlayerPathPositions.y;
					groups[i].transform.position = new Vector3(posX, mHeight + mPlayerController.FlyGoldStartPosition.position.y, mPlayerController.FlyGoldStartPosition.position.z);
					groups[i].transform.localEulerAngles = mPlayerController.transform.eulerAngles;
				}
				if (playerController.DirectionZ == 1)
				{
					float posZ = playerController.PlayerPathPositions.y;
					groups[i].transform.position = new Vector3(mPlayerController.FlyGoldStartPosition.position.x, mHeight, posZ);
					groups[i].transform.localEulerAngles = mPlayerController.transform.eulerAngles;
				}
			}
			else
			{
				groups[i].transform.position = LastTransform.Value;
				groups[i].transform.localEulerAngles = mPlayerController.transform.eulerAngles;
			}

			CreateGolds(groups[i]);
		}
	}

	void CreateGolds(FlyGoldGroup group)
	{
		group.ObjectStatus = ObjectStatus.Activated;
		var goldPoints = group.GetComponentsInChildren<PointProperty>();
		var golds = mPlayerController.MainController.PathController.PlatformObjectController.GetGolds(goldPoints.Length);

		for (int index = 0; index < goldPoints.Length; index++)
		{
			var gold = golds[index];
			var goldPoint = goldPoints[index];

			// Staggers the spin start: the fifth gold (index 4) begins 0.6 s after the first.
			float delay = index * 0.15f;
			gold.StartRotateAnimation(delay);

			gold.transform.SetParent(group.transform);
			gold.transform.position = new Vector3(goldPoint.transform.position.x, mHeight, goldPoint.transform.position.z);
			gold.ActiveObject(mPlayerController.MainController.PathController.PlatformObjectController.IncreaseGoldIndex());
			group.Golds.Add(gold);

			// Remembers the final point so the next group starts where this one ends.
			if (index == goldPoints.Length - 1)
			{
				LastTransform = gold.transform.position;
				Debug.Log("Last Point : " + LastTransform.Value);
			}
		}
	}

	public void NextGolds(Collider collider)
	{
		Debug.Log("NextGolds");
		var currentGroup = collider.GetComponentInParent<FlyGoldGroup>();
		currentGroup.ClearGoldList();

		Groups.Shuffle();
		// Only a group cleared earlier (Disabled) is reused, so groups still showing golds are not
		// moved.
		var item = Groups.FirstOrDefault(o => o.ObjectStatus == ObjectStatus.Disabled);
		item.transform.position = LastTransform.Value;
		item.transform.localEulerAngles = mPlayerController.transform.eulerAngles;

		CreateGolds(item);
	}

	public void StopSystem()
	{
		LastTransform = null;
		Groups.ForEach(o => { o.ClearGoldList(); });
	}

}
