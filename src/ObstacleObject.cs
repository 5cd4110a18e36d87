/*
 * Pooled obstacle that adds only a type: Black, White or Stick.
 */
using UnityEngine;

public enum ObstacleType
{
    Black, White, Stick
}

public class ObstacleObject : PlatformObject
{

    public ObstacleType ObstacleType;

}
