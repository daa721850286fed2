/*
 * Basic attack on sticky surfaces. It pushes the sticky 2D gravity set on entry and pops the same
 * set on exit. After the attack it returns to sticky motion while the player is still on a sticky
 * surface, and otherwise uses the normal 2D choice.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState2DBasicAttackSticky : PlayerState2DBasicAttack
{
	protected override PlayerState GetPlayerStateFallIdleOrMotion()
	{
		if (logic.ObjectSurfaceTracker.IsOnStickySurface())
		{
			return states.State2DMotionSticky;
		}

		return base.GetPlayerStateFallIdleOrMotion();
	}

	public override void StateEnter(CharState fromState)
	{
		base.StateEnter(fromState);
		gravitySets.Push(logic.GravitySets.Gravity2DSticky);
	}
	public override void StateExit(CharState intoState)
	{
		base.StateExit(intoState);
		gravitySets.Pop(logic.GravitySets.Gravity2DSticky);
	}
}
