/*
 * Waits until player 0 is grounded before a walk-in and forces a fall state if the player starts
 * in the air. It stops waiting once TimeoutDuration of 0.5 has been counted down.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;

[Name("WaitForPlayerToPrepareForWalkIn")]
[Category("Scriptos/Player")]
public class WaitForPlayerToPrepareForWalkIn : ActionTask
{
	const float TimeoutDuration=0.5f;

	protected override string info
	{
		get
		{
			return "WaitForPlayerToPrepareForWalkIn";
		}
	}

	protected override string OnInit()
	{
		// Player 0's MyPlayerAsk is cached once at init and used for every run.
		mPlayerAsk=DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0).MyPlayerAsk;
		return null;
	}

	protected override void OnExecute ()
	{
		base.OnExecute();
		mTimeoutCountdown=TimeoutDuration;

		// Swimming underwater counts as ready only at the start; OnUpdate then checks grounding
		// alone.
		if(mPlayerAsk.IsGrounded() || mPlayerAsk.IsSwimmingUnderwater())
		{
			EndAction();
		}
		else
		{
			mPlayerAsk.SetAppropriateFallState();
		}
	}

	protected override void OnUpdate ()
	{
		base.OnUpdate ();

		// The timeout ends the action even if the player is still in the air.
		if(MoveMath.CountdownToZero(ref mTimeoutCountdown) || mPlayerAsk.IsGrounded())
		{
			EndAction();
		}
	}

	float mTimeoutCountdown;
	PlayerAsk mPlayerAsk;
}
