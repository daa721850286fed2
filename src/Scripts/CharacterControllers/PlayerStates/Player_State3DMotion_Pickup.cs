using UnityEngine;

/*
	Simple handler for animation & movement direction as the pickup potato is being pulled along.
	Refactor note: refactored to common method since swing, motion & glide now all share this tongue mem-leak-bug-fixedcode
*/

[System.Serializable]
public class PlayerState3DPickupCommon : PlayerStatePickupCommon
{
	////////////////////

	public override void MyStart(PlayerLogic playerLogic)
	{
		// These overrides only forward to the base class. Keep the base calls so the shared pickup
		// setup and teardown still run.
		base.MyStart(playerLogic);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}
}
