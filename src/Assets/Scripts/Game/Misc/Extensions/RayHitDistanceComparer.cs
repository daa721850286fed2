/*
 * Orders raycast hits from nearest to farthest. A hit without a collider is treated as infinitely
 * far, so it sorts last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RayHitDistanceComparer : IComparer<RaycastHit> {

	public int Compare(RaycastHit x, RaycastHit y)
	{
		// RaycastHit is a struct, so this only changes the local copies and not the caller's
		// array.
		if (x.collider == null) x.distance = float.MaxValue;
		if (y.collider == null) y.distance = float.MaxValue;
		return x.distance.CompareTo(y.distance);
	}
}
