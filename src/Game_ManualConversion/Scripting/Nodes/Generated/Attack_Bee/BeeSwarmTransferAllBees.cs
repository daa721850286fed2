/*
 * Moves all the bees the source swarm holds when the node runs into the target swarm, using the
 * given tween settings, and ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;


namespace NodeCanvas.Tasks.Actions{

	public class BeeSwarmTransferAllBees : PlayerActionTask{
		public BBParameter<BeeSwarm> FromSwarm;
		public BBParameter<BeeSwarm> ToSwarm;
		public BBParameter<TweenParams> Params;
		protected override void OnExecute(){
			base.OnExecute();
			// BeeCount is read when the node runs, so bees added to the source swarm before then
			// are moved too.
			BeeSwarm.TransferBees(FromSwarm.value,ToSwarm.value,FromSwarm.value.BeeCount,Params.value);
			EndAction();
		}
	}
}
