/*
 * Caches its collider in Awake, and each LateUpdate checks whether it is a sphere, capsule or box
 * collider.
 */
using UnityEngine;

public class DebugDrawCollider : MonoBehaviour
{
	public Color DrawColor;

	private Collider mCollider;

	void Awake( )
	{
		mCollider = GetComponent<Collider>( );
		// This overwrites any colour set in the inspector.
		DrawColor = DevColours.Cyan;
	}

	void LateUpdate( )
	{
		if( mCollider != null )
		{
			if( mCollider is SphereCollider || mCollider is CapsuleCollider || mCollider is BoxCollider )
			{

			}
		}
	}
}
