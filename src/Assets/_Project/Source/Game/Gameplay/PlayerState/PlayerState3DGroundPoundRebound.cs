/*
 * 3D rebound after a ground pound, configured for the shared rebound base with 3D fall, idle and
 * jump-on parts.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState3DGroundPoundRebound : PlayerStateGroundPoundRebound
{
    protected override PlayerState FallState
    {
        get { return states.State3DFall; }
    }

    protected override PlayerState MotionState
    {
        get { return states.State3DIdle; }
    }

    protected override PlayerStateJumpOnCommon StateCommonJumpOn
    {
        get { return states.Common.Common3DJumpOn; }
    }
}
