using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;

public class CheckZeroBeeRunEnabled : ConditionTask
{
    protected override bool OnCheck()
	{
		// Without a LevelEntranceTracker the boss state can't be read, so the run stays
		// unavailable.
		if (!DestroyableMonoBehaviourSingleton<LevelEntranceTracker>.exists)
			return false;

		var boss = DestroyableMonoBehaviourSingleton<LevelEntranceTracker>.instance.GetBossLevelEntrance();
		var state = boss.State;

		// You cannot perform a zero bee run unless you have already beaten the level once.
		return state == LevelState.State2;
	}
}
