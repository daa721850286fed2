/*
 * Event payload naming the object that teleported, along with the position and rotation it was
 * given.
 */
using UnityEngine;

public class ObjectTeleportedEvent : EventParams
{
	public GameObject mGameObject;
	public Vector3 mPosition;
	public Quaternion mRotation;

	public ObjectTeleportedEvent() { }

	public ObjectTeleportedEvent(GameObject gameObject, Vector3 postion, Quaternion rotation)
	{
		mGameObject = gameObject;
		mPosition = postion;
		mRotation = rotation;
	}
}
