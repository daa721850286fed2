using UnityEngine;

public struct TriggerHitInfo
{
	public Collider trigger;
	public Collider other;
}
