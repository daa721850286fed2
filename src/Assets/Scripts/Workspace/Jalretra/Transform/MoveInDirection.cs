/*
 * Moves the agent along a direction at a speed, scaling each step by the frame time, until the
 * elapsed time passes Duration. It steps through a RigidbodyMover when the agent has both a
 * Rigidbody and one, else through Rigidbody.MovePosition, else by Transform.Translate. With a
 * Rigidbody the steps run in a fixed update callback registered with MonoManager and removed on
 * stop or interrupt; without one they run in OnUpdate. A Duration of zero or less makes one step
 * and ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion.Services;

[Category("Transform")]
public class MoveInDirection : ActionTask<Transform>
{
	public BBParameter<Vector3> Direction;
	public BBParameter<float> Speed;
	public BBParameter<float> Duration = 0;

	private float mElapsedTime;
	private Rigidbody mRigidBody;
	private RigidbodyMover mRigidbodyMover;

	protected override string OnInit()
	{
		base.OnInit();

		mRigidBody = agent.GetComponent<Rigidbody>();

		if (mRigidBody)
		{
			mRigidbodyMover = agent.GetComponent<RigidbodyMover>();
		}

		return null;
	}

	protected override void OnExecute()
	{
		mElapsedTime = 0;
		Move();

		if (Duration.value > 0)
		{
			if (mRigidBody)
			{
				MonoManager.AddFixedUpdateMethod(OnFixedUpdate);
			}
		}
		else
		{
			EndAction();
		}
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		if (mRigidBody)
		{
			return;
		}

		Move();
	}

	private void OnFixedUpdate()
	{
		Move();
	}

	protected override void OnStop()
	{
		base.OnStop();

		MonoManager.RemoveFixedUpdateMethod(OnFixedUpdate);
	}

	protected override void OnInterrupt()
	{
		base.OnInterrupt();

		MonoManager.RemoveFixedUpdateMethod(OnFixedUpdate);
	}

	private void Move()
	{
		Vector3 offset = Direction.value.Multiply(Speed.value * Time.deltaTime);

		if (mRigidbodyMover)
		{
			mRigidbodyMover.AddToPosition(offset);
		}
		else if (mRigidBody)
		{
			mRigidBody.MovePosition(agent.transform.position + offset);
		}
		else
		{
			agent.Translate(offset);
		}

		mElapsedTime += Time.deltaTime;

		if (mElapsedTime > Duration.value)
		{
			EndAction();
		}
	}
}
