using UnityEngine;

// This will become the base class that all cameras derive from
public class CameraBase : MonoBehaviour
{
	/// <summary>
	/// NonSerialized keeps these runtime values out of scenes and prefabs, so each session starts
	/// from these defaults.
	/// </summary>
	[System.NonSerialized]
	public bool Orthographic;

	[System.NonSerialized]
	public Vector3 CameraPosition = Vector3.zero;

	[System.NonSerialized]
	public Quaternion CameraRotation = Quaternion.identity;

	[System.NonSerialized]
	public float CameraFOV = 55.0f;

	[System.NonSerialized]
	public float OrthographicSize = 5.0f;

	public virtual void CameraUpdate()
	{
	}

	public virtual void CameraLateUpdate()
	{
	}
} // class CameraBase
