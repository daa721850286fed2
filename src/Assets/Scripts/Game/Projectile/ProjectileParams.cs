using UnityEngine;

[System.Serializable]
public struct ProjectileParams
{
	public Vector3	InitialDirection;
	public float	Speed;
	public float	Gravity;
	public float	IgnoreGravityDuration;

	public Vector3 InitialVelocity { get { return InitialDirection * Speed; } }
}
