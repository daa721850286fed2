/*
 * Serializable 2D subclass that adds nothing to its base pickup state.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState2DPickupCommon : PlayerStatePickupCommon
{
    public PlayerState2DPickupCommon()
    { }
}
