/*
 * Serializable data for horizontal velocity lerping: debug toggles, a minimum speed, the current
 * lerp type, and target and current velocities.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerMoveXZLerping
{
	[Header("Debug")]
	public DevBool IsDebugDrawEnabled;
	public DevBool IsLerpingInstant;

	[Header("XZLerping")]
	public float MinSpeed = 2.0f;

	public PlayerLerpSet.LerpTypes CurrentLerpType;

	public Vector3 VelocityTarget;
	public Vector3 VelocityCurrent;
} // class PlayerMoveXZLerping
