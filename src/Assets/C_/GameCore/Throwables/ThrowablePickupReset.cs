/*
 * Remembers this object's pose at each DoReset and, on ResetPosition, moves it back there and
 * spawns the optional effect at that pose.
 */
using UnityEngine;

public class ThrowablePickupReset : MonoBehaviour, IResettable
{
    public GameObject OnResetPositionEffect;

    private Vector3 mStartPosition;
    private Quaternion mStartRotation;

    /// <summary>
    /// Captures rather than restores: the pose at reset time becomes the return point.
    /// </summary>
    public void DoReset()
    {
        mStartPosition = transform.position;
        mStartRotation = transform.rotation;
    }

	public void Reset () 
    {
        ResetPosition();
	}

    public void ResetPosition()
    {
        transform.position = mStartPosition;
        transform.rotation = mStartRotation;

        if (OnResetPositionEffect)
        {
            GameObject ret = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(OnResetPositionEffect, mStartPosition, mStartRotation).gameObject;
        }
    }
}
