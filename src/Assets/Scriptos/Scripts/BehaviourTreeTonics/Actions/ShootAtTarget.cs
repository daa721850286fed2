/*
 * Starts the agent's Attack and re-aims it every frame for Duration seconds, then stops it and
 * ends the action. The aim goes toward Target, or along the agent's forward vector when there is
 * no target, plus Offset. OnExecute resets the timer and aims before it starts shooting. OnStop
 * also stops the attack when the task is interrupted.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>
/// Makes the attack attached to this GameObject to shoot at a target
/// </summary>
[Name("Shoot at Target")]
[Category("Scriptos/Logic Flow")]
public class ShootAtTarget : ActionTask<Attack>
{
	public BBParameter<Transform> Target;
	public BBParameter<float> Duration;
	public BBParameter<Vector3> Offset;

	private float mElapsedTime;
	private bool mFirstUpdate = true;

	protected override string info
	{
		get
		{
			if (Target.value != null)
				return "Shoot " + agent + " at " + Target;
			return "Shoot " + agent;
		}
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		mElapsedTime = 0;
		mFirstUpdate = true;

		SetShootDirection();
		StartShooting();
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		mElapsedTime += Time.deltaTime;

		if (mElapsedTime < Duration.value)
		{
			SetShootDirection();
		}
		else if (!mFirstUpdate)
		{
			StopShooting();
			EndAction();
		}

		if (mFirstUpdate)
		{
			mFirstUpdate = false;
		}
	}

	private void StartShooting()
	{
		agent.StartAttack();
	}

	private void StopShooting()
	{
		agent.StopAttack();
	}

	private void SetShootDirection()
	{
		Vector3 direction;

		if (Target.value)
		{
			direction = Target.value.position - agent.transform.position + Offset.value;
		}
		else
		{
			direction = agent.transform.forward + Offset.value;
		}

		// The direction is applied only when the agent's exact runtime type is ParticleAttack.
		if (System.Type.Equals(agent.GetType(), typeof(ParticleAttack)))
		{
			(agent as ParticleAttack).SetDirection(direction);
		}
	}

	protected override void OnStop()
	{
		StopShooting();
	}
}
