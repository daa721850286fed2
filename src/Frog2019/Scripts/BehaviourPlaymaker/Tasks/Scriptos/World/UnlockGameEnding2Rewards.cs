/*
 * Checks the scene's current level state to decide whether an ending reward was earned, sets the
 * matching profile flag, and then unlocks the tonic reward.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class UnlockGameEnding2Rewards : ActionTask
{
	public BBParameter<Tonic>TonicReward;
	
	protected override void OnExecute()
	{
		base.OnExecute();

		var CurLevelState=MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState;
		var CurProfile=SystemManager.instance.profile;
		bool DidCompleteTask=false;

		// State1 needs every boss level beaten on the first attempt; State2 always grants its
		// flag; any other state unlocks nothing.
		switch (CurLevelState)
		{
			case LevelState.State1:
			{
				if(MonoBehaviourSingleton<SavegameManager>.instance.DidCompleteAllBossLevelsOnFirstAttempt(CurLevelState))
				{
					CurProfile.DidBeatBossLevelOnFirstAttempt=true;
					DidCompleteTask=true;
				}
				break;
			}
			case LevelState.State2:
			{
				CurProfile.DidBeatBossLevelWithZeroBees=true;
				DidCompleteTask=true;
				break;
			}
			default:
			{
				break;
			}
		}

		if(DidCompleteTask)
		{
			// The second argument is the save flag, the same one UnlockTonic passes as ShouldSave,
			// so false unlocks the tonic without saving.
			DestroyableMonoBehaviourSingleton<TonicManager>.instance.UnlockTonic(TonicReward.value, false);
		}

		EndAction();
	}
}
