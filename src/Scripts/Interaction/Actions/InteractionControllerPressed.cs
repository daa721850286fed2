/*
 * Starts the agent controller's interaction for the player that PlayerManager returns for
 * PlayerIndex, then ends in the same call.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

	[Name("Interaction Controller Pressed")]
	[Category("Game/Interaction")]
	public class InteractionControllerPressed : ActionTask<InteractionController> 
	{
        public BBParameter<int> PlayerIndex;
		
		public InteractionControllerPressed()
		{
		}
		
		protected override string info
		{
			get{ return "Interaction Controller "+agentInfo+" Pressed"; }
		}
		
		protected override void OnExecute()
		{
			base.OnExecute();
            agent.StartInteraction(PlayerManager.instance.GetPlayer(PlayerIndex.value));
			EndAction();
		}
	}
