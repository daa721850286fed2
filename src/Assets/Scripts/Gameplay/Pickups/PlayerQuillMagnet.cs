/*
 * Pulls quills toward this object by steering a velocity for each quill on every physics step.
 * Trigger enter events arrive through the sender. A static detection trigger only has its quill's
 * physics turned on. A dynamic one is added to the list, subscribed for a disable notice, and
 * turns the component on so FixedUpdate runs. Quills leave the list when their trigger object is
 * disabled, on reset or on destroy, and the component turns itself off once the list is empty.
 * Exit events do nothing, so an attracted quill stays tracked until it is disabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AK.Wwise;
using JetBrains.Annotations;

public class PlayerQuillMagnet : MonoBehaviour, ITriggerEventReceiver<PlayerQuillMagnetTriggerEventSender, PlayerQuillMagnet>, IResettable
{
	public AK.Wwise.Event OnQuillAttractedEvent;

	public float MinQuillSpeed = 20f;
	public float MaxQuillSpeed = 50f;
	public float QuillAcceleration = 10f;
	public float QuillHeadingRotateSpeed = 180f;

	/// <summary>
	/// This is a struct, so FixedUpdate changes a copy and writes it back into the list.
	/// </summary>
	struct AttractiveQuill
	{
		public QuillMagnetDetectionTrigger DetectionTrigger;

		public Vector3 Velocity;

		public QuillPickup QuillPickup
		{
			get { return DetectionTrigger.QuillPickup; }
		}

		public RigidbodyMover RigidbodyMover
		{
			get { return DetectionTrigger.RigidbodyMover; }
		}
	}

	private const int mInitialCapacity = 50;
	private List<AttractiveQuill> mQuills = new List<AttractiveQuill>(mInitialCapacity);

	private SphereCollider mSphereCollider;
	private Action<OnDisableNotifier> mOnQuillDisabled;

  [UsedImplicitly]
	private void Awake()
	{
		mSphereCollider = this.GetComponentWithAssert<SphereCollider>();

		mOnQuillDisabled = OnQuillDisabled;

		// The component starts off and only runs FixedUpdate while at least one quill is tracked.
		enabled = false;
	}

  [UsedImplicitly]
	private void FixedUpdate()
	{
		for (var i = 0; i < mQuills.Count; ++i)
		{
			var quill = mQuills[i];

			quill.QuillPickup.EnableGravity(false);

			var weight = transform.position - quill.RigidbodyMover.transform.position;

			var weightMag = weight.magnitude;
			weight /= weightMag;

			// Each quill has a speed floor that rises as it nears the magnet. At the centre it is
			// MaxQuillSpeed (50), at the collider radius MinQuillSpeed (20), and halfway it is 35.
			// Lerp clamps, so anything beyond the radius uses 20.
			var minSpeed =
				Mathf.Lerp(MaxQuillSpeed,
					MinQuillSpeed,
					weightMag / mSphereCollider.radius);

			var speed = quill.Velocity.magnitude;
			var heading = quill.Velocity / speed;

			// A newly added quill has zero velocity, so it starts aimed straight at the magnet at
			// the floor speed.
			if (Mathf.Approximately(speed, 0))
			{
				heading = weight;
				speed = minSpeed;
			}

			// Each step the heading turns toward the magnet by at most QuillHeadingRotateSpeed ×
			// deltaTime radians.
			heading = Vector3.RotateTowards(heading, weight, QuillHeadingRotateSpeed * Time.deltaTime, 0f);

			speed += QuillAcceleration * Time.deltaTime;
			// Speed keeps growing by the acceleration and never drops below the floor.
			// MaxQuillSpeed only sets the floor near the centre, not a cap.
			speed = Mathf.Max(speed, minSpeed);

			quill.Velocity = heading * speed;

			quill.RigidbodyMover.AddToVelocity(quill.Velocity);

			mQuills[i] = quill;
		}
	}

	private void OnDestroy()
	{
		ClearQuills();
	}

	public void OnTriggerEnterEvent(Collider collider, PlayerQuillMagnetTriggerEventSender sender)
	{
		var staticDetectionTrigger = collider.GetComponent<StaticQuillMagnetDetectionTrigger>();

		if (staticDetectionTrigger)
		{
			staticDetectionTrigger.QuillPickup.EnablePhysics();
			return;
		}

		var detectionTrigger = collider.GetComponent<QuillMagnetDetectionTrigger>();
		
		if (!detectionTrigger)
		{
			return;
		}

		// A trigger that enters again is not added a second time, which avoids a double
		// subscription and a second attract sound.
		if (HasQuill(detectionTrigger))
		{
			return;
		}

		var quill = new AttractiveQuill
		{
			DetectionTrigger = detectionTrigger,
		};

		mQuills.Add(quill);

		// Interpolation smooths the quill's rendered motion while the mover drives it.
		quill.RigidbodyMover.Rigidbody.interpolation = RigidbodyInterpolation.Interpolate;

		quill.DetectionTrigger.OnDisableNotifier.Subscribe(mOnQuillDisabled);

		quill.QuillPickup.OnAttractedByMagnet();

		OnQuillAttractedEvent.Post(quill.QuillPickup.gameObject);

		enabled = true;
	}

	public void OnTriggerExitEvent(Collider collider, PlayerQuillMagnetTriggerEventSender sender)
	{
	}

	private void OnQuillDisabled(OnDisableNotifier onDisableNotifier)
	{
		// The entry is found by the QuillPickup on the disabled object and compared with each
		// trigger's QuillPickup.
		RemoveQuillPickup(onDisableNotifier.GetComponentWithAssert<QuillPickup>());
	}

	private bool HasQuill(QuillMagnetDetectionTrigger detectionTrigger)
	{
		for (var i = 0; i < mQuills.Count; ++i)
		{
			if (mQuills[i].DetectionTrigger == detectionTrigger)
			{
				return true;
			}
		}

		return false;
	}

	private void ClearQuills()
	{
		// Going from the end backwards keeps the remaining indices valid as RemoveAt shrinks the
		// list.
		for (var i = mQuills.Count - 1; i >= 0; --i)
		{
			RemoveQuillPickup(i);
		}
	}

	private void RemoveQuillPickup(QuillPickup quillPickup)
	{
		for (var i = 0; i < mQuills.Count; ++i)
		{
			if (mQuills[i].QuillPickup == quillPickup)
			{
				RemoveQuillPickup(i);
				return;
			}
		}
	}

	private void RemoveQuillPickup(int index)
	{
		// The entry is unsubscribed before it is removed, so a later disable of that quill no
		// longer calls back here.
		mQuills[index].DetectionTrigger.OnDisableNotifier.Unsubscribe(mOnQuillDisabled);
		mQuills.RemoveAt(index);

		if (mQuills.Count == 0)
		{
			enabled = false;
		}
	}

	public void DoReset()
	{
		ClearQuills();
	}
}
