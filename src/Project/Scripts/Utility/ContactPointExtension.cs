using UnityEngine;

public static class ContactPointExtension
{
	public static Vector3 GetHitSurfaceNormal(this ContactPoint contact)
	{
		return contact.normal;
	}
}
