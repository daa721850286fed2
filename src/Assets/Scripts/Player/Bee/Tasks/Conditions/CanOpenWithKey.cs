/*
 * Passes only when player 0 is holding a non-null item that is the agent lock's Key, so a lock
 * without a key never opens.
 */
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.Conditions
{

	public class CanOpenWithKey : ConditionTask<KeyLock>
	{
		private PlayerLogic mPlayerLogic;

		protected override string info
		{
			get { return "Can Open Door With Key"; }
		}

		protected override string OnInit()
		{
			mPlayerLogic = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0);
			return null;
		}

		protected override bool OnCheck()
		{
			var picked = mPlayerLogic.MyPlayerThrow.Item;
			var key = agent.Key;

			if (picked != null && picked == key) {
				return true;
			}

			return false;
		}
	}
}
