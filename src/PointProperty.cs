/// <summary>
/// Component holding an include-object type and an obstacle type.
/// </summary>
public class PointProperty : BrateNixBehaviour
{
    public IncludeObjectType ObjectType;
    public ObstacleType ObstacleType;
}
