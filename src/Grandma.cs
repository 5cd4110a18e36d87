/*
 * Plays the grandma death animation by firing the GrandmaDead trigger on the inherited Animator.
 */
using UnityEngine;

public class Grandma : BrateNixBehaviour
{
    public void Dead()
    {
        Animator.SetTrigger("GrandmaDead");
    }
}
