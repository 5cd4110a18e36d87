/*
 * A path variant that only adds a two-ways type field.
 */
using UnityEngine;

public class PathTwoWaysProperty : PathProperty
{
    public PathTwoWaysType PathTwoWaysType;
}
