/*
 * Snaps a 2D stick direction to the nearest of a set of clamp angles once the stick settles near
 * one, through a three-state machine. MyStart must run first to set the debug draw origin and
 * start in Unclamped. Each CalculateClamp call updates the state from the latest StickHistory
 * sample and then, only in Clamped, replaces the axis with the same magnitude at the clamp angle.
 * Entering Clamped needs the nearest clamp angle within 4° and a slow average turn, while leaving
 * it needs more than 5° of drift, so there is a band between entering and leaving.
 */
using Rewired;
using System;
using UnityEngine;

[Serializable]
public class DynamicStickClamping
{
	[Header("Debug")]
	public DevBool IsDrawingGuidelines;

	[Header("Common")]
	public float   StickMagnitudeThresholdIsStickAtMax   = 0.99f;
	/// <summary>
	/// Degrees with 0 along +Y and 90 along +X; on equal distances the earlier entry wins.
	/// </summary>
	public float[] ClampAnglesArray;

	[Header("Unclamped to Clamped")]
	public int   AverageAngularSpeedStickHistorySampleCount = 20;
	public float UnclampedToClampedThresholdAverageAngular60HzDeltaDeg = 0.2f;
	public float UnclampedToClampedThresholdClampRangeDeg = 4.0f;

	[Header("Clamped to Unclamped")]
	public float ClampedToUnclampedThresholdDeltaFromClampAngleDeg = 5.0f;

	private enum DynamicClampingModes
	{
		StickReleased,
		Unclamped,
		Clamped,
	};

	private DynamicClampingModes mClampingMode;

	private Transform mDebugDrawPositionTransform;

	private const float PrintXPositionStart = 120f;
	private const float PrintYPositionStart = 300f;

	public DynamicStickClamping()
	{
		ClampAnglesArray = new float[] {
			0f,
			90f,
			180f,
			270f,
			45f,
			135f,
			225f,
			315f,
		};
	}

	/// <summary>
	/// Must be called before CalculateClamp; the transform is only read when guidelines are drawn.
	/// </summary>
	public void MyStart(Transform debugDrawPositionTransform)
	{
		mDebugDrawPositionTransform = debugDrawPositionTransform;

		mClampingMode = DynamicClampingModes.Unclamped;
	}

	public Vector2 CalculateClamp(StickHistory stickHistory)
	{
		var latestStickHistory = stickHistory.GetLatestItem();

		float stickAngleDeg = latestStickHistory.AngleSigned;

		// debug draw
		if(IsDrawingGuidelines)
		{
			DrawAngle(latestStickHistory.AngleSigned, 5f, DevColours.GreenDark);
		}

		// Set when the magnitude is below the threshold, e.g. 0.5 < 0.99 sets it and 1.0 leaves it
		// clear.
		bool stickIsAtMax = (latestStickHistory.Magnitude < StickMagnitudeThresholdIsStickAtMax);
		
		switch(mClampingMode)
		{
		// From StickReleased the state goes straight to Clamped once the magnitude reaches the
		// threshold.
		case DynamicClampingModes.StickReleased:
		{
			if(!stickIsAtMax)
			{
				SetClampingMode(DynamicClampingModes.Clamped);
			}
			break;
		}
		case DynamicClampingModes.Unclamped:
		{
			if(stickIsAtMax)
			{
				SetClampingMode(DynamicClampingModes.StickReleased);
			}
			else
			{
				float averageSpeedDeltaPerSecond;
				float averageSpeedDeltaPerSample;
				stickHistory.CalculateAverageSpeeds(AverageAngularSpeedStickHistorySampleCount, out averageSpeedDeltaPerSecond, out averageSpeedDeltaPerSample);

				// Converts to degrees per 60 Hz frame, e.g. 9°/s gives 0.15, under the 0.2
				// default, while 12°/s gives exactly 0.2 and fails the strict test.
				float averageSpeedDelta60Hz = averageSpeedDeltaPerSecond / 60f;

				float angleDeltaToClampedAngle;
				float clampedAngleDeg = CalculateClampAngleAndDelta(stickAngleDeg, out angleDeltaToClampedAngle);

				// Both tests must pass, e.g. a stick at 47° is 2° from 45 and can clamp when
				// moving slowly, while one at 40° is 5° away and cannot.
				bool deltaFromClampAngleWillBeWithinClampThreshold = (Mathf.Abs(angleDeltaToClampedAngle) < UnclampedToClampedThresholdClampRangeDeg);
				bool deltaFromClampAngleIsAcceptablySmall          = (Mathf.Abs(averageSpeedDelta60Hz)    < UnclampedToClampedThresholdAverageAngular60HzDeltaDeg);

				if(IsDrawingGuidelines)
				{
					DrawAngle(clampedAngleDeg + UnclampedToClampedThresholdClampRangeDeg, 6f, DevColours.MagentaDark);
					DrawAngle(clampedAngleDeg - UnclampedToClampedThresholdClampRangeDeg, 6f, DevColours.MagentaDark);
				}

				if(deltaFromClampAngleWillBeWithinClampThreshold)
				{
					if(deltaFromClampAngleIsAcceptablySmall)
					{
						SetClampingMode(DynamicClampingModes.Clamped);
					}
				}
			}
			break;
		}
		case DynamicClampingModes.Clamped:
		{
			float angleDeltaToClampedAngle;
			float clampedAngleDeg = CalculateClampAngleAndDelta(latestStickHistory.AngleSigned, out angleDeltaToClampedAngle);

			// 5° to leave versus 4° to enter, so a stick at 49.5° stays clamped to 45 once clamped
			// but would not clamp from Unclamped.
			bool deltaFromClampAngleExceedsUnclampThreshold = (Mathf.Abs(angleDeltaToClampedAngle) > ClampedToUnclampedThresholdDeltaFromClampAngleDeg);

			if(IsDrawingGuidelines)
			{
				DrawAngle(clampedAngleDeg + ClampedToUnclampedThresholdDeltaFromClampAngleDeg, 6f, DevColours.YellowDark);
				DrawAngle(clampedAngleDeg - ClampedToUnclampedThresholdDeltaFromClampAngleDeg, 6f, DevColours.YellowDark);

				for(int i=0; i<ClampAnglesArray.Length; ++i)
				{
					float deg = ClampAnglesArray[i];
					DrawAngle(deg, 8f, new Color32(224, 224, 224, 255));
				}
			}

			if(stickIsAtMax)
			{
				SetClampingMode(DynamicClampingModes.StickReleased);
			}
			else if(deltaFromClampAngleExceedsUnclampThreshold)
			{
				SetClampingMode(DynamicClampingModes.Unclamped);
			}
			break;
		}
		}

		// A state change made above already applies to this call's output.
		Vector2 axis2D = latestStickHistory.Axis2D;
		switch(mClampingMode)
		{
		case DynamicClampingModes.StickReleased:
		case DynamicClampingModes.Unclamped:
			break;
		case DynamicClampingModes.Clamped:
			// The clamp angle is recomputed from the current stick angle, so it can be a different
			// entry from the one that triggered clamping.
			float  clampAngleDeg = CalculateClampAngle(stickAngleDeg);
			float magnitude      = Mathf.Min(latestStickHistory.Magnitude, 1.0f);
			// Sin on X and cos on Y match the 0°-is-+Y angle convention, e.g. 90° with magnitude
			// 0.8 gives (0.8, 0).
			axis2D = new Vector2(
				magnitude * Mathf.Sin(clampAngleDeg * Mathf.Deg2Rad),
				magnitude * Mathf.Cos(clampAngleDeg * Mathf.Deg2Rad));
			break;
		}

		return axis2D;
	}

	private float CalculateClampAngleAndDelta(float angleToClampDeg, out float signedDeltaFromClampAngle)
	{
		// Any entry beats 360 because DeltaAngle never exceeds 180 in size; an empty array returns
		// 0.
		float bestAngleDelta = 360f;
		float bestAngle      = 0f;
		for(int i=0; i<ClampAnglesArray.Length; ++i)
		{
			float loopAngleDeg = ClampAnglesArray[i];
			float loopAngleDeltaDeg = Mathf.Abs(Mathf.DeltaAngle(loopAngleDeg, angleToClampDeg));
			// Strict less-than keeps the earlier entry on ties, e.g. 22.5° is equally far from 0
			// and 45 and picks 0.
			if(loopAngleDeltaDeg < bestAngleDelta)
			{
				bestAngleDelta = loopAngleDeltaDeg;
				bestAngle      = loopAngleDeg;
			}
		}

		// The sign runs from the stick to the clamp angle, e.g. a stick at 30° gives 45 and +15,
		// and at 350° gives 0 and +10.
		signedDeltaFromClampAngle = Mathf.DeltaAngle(angleToClampDeg, bestAngle);

		return bestAngle;
	}

	private float CalculateClampAngle(float angleToClampDeg)
	{
		float signed;
		float clampAngle = CalculateClampAngleAndDelta(angleToClampDeg, out signed);
		return clampAngle;
	}
		
	private void SetClampingMode(DynamicClampingModes newMode)
	{
		mClampingMode = newMode;
	}
	
	private void DrawAngle(float angle, float length, Color color)
	{
		Vector3 start = mDebugDrawPositionTransform.position;
		start.y += 0.1f;
		
		// Rotates forward about the vertical axis, so the drawn line uses the same 0°-forward
		// convention as the clamp angles.
		Vector3 angleVector = Quaternion.Euler(0, angle, 0) * Vector3.forward;
		Debug.DrawLine(start, start + (angleVector * length), color);
	}
	
}
