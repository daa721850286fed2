/*
 * Models a zipwire between StartObject and EndObject. Start measures its length, picks a direction
 * from which end is higher, fits the box trigger along X between the ends, and passes both end
 * positions to the optional camera rails. When the player enters or exits the trigger, an event
 * naming this zipwire goes to the player's ObjectEventDispatcher. Both event objects are reused
 * between calls.
 */
using System;
using UnityEngine;

public class EnterZipwireEvent : EventParams
{
	public Zipwire Zipwire { get; set; }
}

public class ExitZipwireEvent : EventParams
{
	public Zipwire Zipwire { get; set; }
}

public class Zipwire : MonoBehaviour
{
	public enum DirectionType
	{
		Forward,
		Backward
	}

	public GameObject		StartObject;
	public GameObject		EndObject;
	public GameObject		PiecesParent;
	public ZipwireMeshSettings	MeshSettings;
	public ProCamera2DPlayerRails CameraRails;

	public float			ZipwireLength   { get; private set; }
	public DirectionType	Direction { get; private set; }

	private EnterZipwireEvent mEnterZipwireEvent = new EnterZipwireEvent();
	private ExitZipwireEvent  mExitZipwireEvent  = new ExitZipwireEvent();

	/// <summary>
	/// CalculateDirection must run before the camera offset check below reads Direction.
	/// </summary>
	private void Start()
	{
		ZipwireLength = Vector3.Distance(StartObject.transform.position, EndObject.transform.position);
		CalculateDirection();
		ResizeTrigger();
		UpdateCameraRailNodes();

		if(CameraRails && Direction == DirectionType.Backward)
		{
			// Mirrors the camera's X offset when the start end is not the higher one.
			CameraRails.PositionOffset.x *= -1.0f;
		}
	}

	public Vector3 GetDirectionVector()
	{
		return Direction == DirectionType.Forward ? transform.right : -transform.right;
	}

	public float GetLocalDirectionScalar()
	{
		return Direction == DirectionType.Forward ? 1.0f : -1.0f;
	}

	public Vector3 GetUpVector()
	{
		return transform.up;
	}

	private void OnTriggerEnter(Collider other)
	{
		if(!other.gameObject.CompareTag(Tags.TagPlayer))
		{
			return;
		}

		var eventDispatcher = other.GetComponentWithAssert<ObjectEventDispatcher>();
		mEnterZipwireEvent.Zipwire = this;
		eventDispatcher.Dispatch(mEnterZipwireEvent);
	}

	private void OnTriggerExit(Collider other)
	{
		if(!other.gameObject.CompareTag(Tags.TagPlayer))
		{
			return;
		}

		var eventDispatcher = other.GetComponentWithAssert<ObjectEventDispatcher>();
		mExitZipwireEvent.Zipwire = this;
		eventDispatcher.Dispatch(mExitZipwireEvent);
	}

	/// <summary>
	/// Works in local positions and changes only the X size. For example, ends at local x -5 and 5
	/// give a width of 10, while Y and Z keep their authored size.
	/// </summary>
	public void ResizeTrigger()
	{
		var collider = this.GetComponentWithAssert<BoxCollider>();

		var localStart		= StartObject.transform.localPosition;
		var localEnd		= EndObject.transform.localPosition;
		collider.center		= Vector3Extensions.Midpoint(localStart, localEnd);

		var localSize		= collider.size;
		localSize.x			= Mathf.Abs(localEnd.x - localStart.x);
		collider.size		= localSize;
	}

	public void UpdateCameraRailNodes()
	{
		if(!CameraRails)
		{
			return;
		}

		// Pads the list so indices 0 and 1 exist; nodes beyond two are left unchanged.
		while(CameraRails.RailNodes.Count < 2)
		{
			CameraRails.RailNodes.Add(Vector3.zero);
		}

		CameraRails.RailNodes[0] = StartObject.transform.position;
		CameraRails.RailNodes[1] = EndObject.transform.position;
	}

	/// <summary>
	/// Sets Forward when the start is higher; equal heights count as Backward.
	/// </summary>
	public void CalculateDirection()
	{
		Vector3 startPosition = StartObject.transform.position;
		if(startPosition.y > EndObject.transform.position.y)
		{
			Direction = DirectionType.Forward;
		}
		else
		{
			Direction = DirectionType.Backward;
		}
	}
}
