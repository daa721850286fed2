/*
 * Manages the player's ConfigurableJoint connection: connecting a body limits x and z motion, and
 * disconnecting frees them. If MyStart gets a null joint it stores nothing, and the methods that
 * check the joint then do nothing. IsConnected, IsConnectedBodyActive and GetConnectedPosition use
 * the joint without a check, so they need a successful MyStart. GetConnectedPosition also needs a
 * connected body.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerConfigurableJoint
{
	private ConfigurableJoint mConfigurableJoint;

	private Rigidbody mRigidbody;

	public void ConnectBody(Rigidbody bodyToConnect)
	{
		if (mConfigurableJoint != null)
		{
			mConfigurableJoint.connectedBody = bodyToConnect;
			enableOrDisableJointBasedUponConnectedBody(mConfigurableJoint);
		}
	}

	public void DisconnectBody()
	{
		if (mConfigurableJoint != null)
		{
			mConfigurableJoint.connectedBody = null;
			enableOrDisableJointBasedUponConnectedBody(mConfigurableJoint);
		}
	}

	/// <summary>
	/// Only x and z are switched; y motion is left as configured.
	/// </summary>
	private void enableOrDisableJointBasedUponConnectedBody(ConfigurableJoint cj)
	{
		if (cj.connectedBody == null)
		{
			cj.xMotion = ConfigurableJointMotion.Free;
			cj.zMotion = ConfigurableJointMotion.Free;
			return;
		}
		cj.xMotion = ConfigurableJointMotion.Limited;
		cj.zMotion = ConfigurableJointMotion.Limited;
	}

	public bool IsConnected()
	{
		return mConfigurableJoint.connectedBody != null;
	}

	public bool IsConnectedBodyActive()
	{
		return mConfigurableJoint.connectedBody != null && mConfigurableJoint.connectedBody.gameObject.activeInHierarchy;
	}

	public Vector3 GetConnectedPosition()
	{
		// connectedAnchor is added directly to the body's world position, with no rotation
		// applied.
		return mConfigurableJoint.connectedBody.position + mConfigurableJoint.connectedAnchor;
	}

	public void MyStart(ConfigurableJoint j, Rigidbody r)
	{
		if (j == null)
		{
			return;
		}
		mConfigurableJoint = j;
		mRigidbody = r;
		enableOrDisableJointBasedUponConnectedBody(mConfigurableJoint);
	}

	public void MyUpdate()
	{
		if (!(mConfigurableJoint == null))
		{
			Rigidbody connectedBody = mConfigurableJoint.connectedBody;
			if (!(connectedBody == null))
			{
				Vector3 connectedPosition = GetConnectedPosition();
				Vector3 anchorPosition = mRigidbody.position + mRigidbody.transform.rotation * mConfigurableJoint.anchor;
			}
		}
	}
}
