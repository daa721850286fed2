/*
 * Raycasts from the object's position plus offset against GroundMask, ignoring triggers. found
 * reports whether anything was hit.
 */
using UnityEngine;

public class GroundTracker : MonoBehaviour
{
	public LayerMask GroundMask;
	public DevBool ShowGroundTrack = false;

	public RaycastHit GetSurfaceHit(Vector3 offset, Vector3 dir, out bool found, float dist = 1f)
	{
		RaycastHit hitInfo;
		Vector3 origin = base.transform.position + offset;
		found = Physics.Raycast(origin, dir, out hitInfo, dist, GroundMask, QueryTriggerInteraction.Ignore);
		return hitInfo;
	}
}
