/*
 * Knockback on the wire that returns to grind when it finishes.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState2DZipwireGrindKnockback : PlayerState2DZipwireKnockback
{
	protected override CharState GetMotionState()
    {
        return states.State2DZipwireGrind;
    }
}
