/*
 * Enables or disables the trigger of its InteractionTrigger agent according to Enabled, and ends
 * in the same call.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

	[Name("Set Interaction Trigger Enabled")]
	[Category("Scriptos/Conversation")]
	public class SetInteractionTriggerEnabled : ActionTask<InteractionTrigger> 
	{
        public BBParameter<bool> Enabled;
		
		public SetInteractionTriggerEnabled()
		{
		}
		
		protected override string info
		{
			get{ return "Set "+agentInfo+" Context Enabled = "+Enabled; }
		}

        protected override void OnExecute()
        {
            base.OnExecute();

            // A null agent is skipped and the action still ends normally.
            if (agent != null)
            {
                agent.EnableTrigger(Enabled.value);
            }

            EndAction();
        }
	}
