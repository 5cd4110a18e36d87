/*
 * Tags a point group with a Difficulty. PathArray matches it to find the Initial group.
 */
using UnityEngine;

public class GroupProperty : MonoBehaviour
{
    public Difficulty Difficulty;
}
