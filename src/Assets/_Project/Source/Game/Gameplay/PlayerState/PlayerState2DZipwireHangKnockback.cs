/*
 * Knockback on the wire that returns to hang when it finishes.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState2DZipwireHangKnockback : PlayerState2DZipwireKnockback
{
    protected override CharState GetMotionState()
    {
        return states.State2DZipwireHang;
    }
}
