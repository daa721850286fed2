using UnityEngine;

[System.Serializable]
public class ProjectileLauncherParams
{
	public GameObject	Projectile;
	public float		TimeBetweenShots				= 0.2f;
	public bool			WaitForProjectileDestruction	= false;
	public bool			BurstMode						= false;
	public int			BurstProjectilesNumber			= 1;
	public float		BurstProjectilesDelay;
	public bool			OrientateProjectile				= false;
	public bool			ShootContinuously				= false;
}
