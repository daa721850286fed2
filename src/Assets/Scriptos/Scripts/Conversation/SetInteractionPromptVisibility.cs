/*
 * Shows or hides the prompt of its InteractionTrigger agent according to Visible, and ends in the
 * same call.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

	[Name("Set Interaction Prompt Visibility")]
	[Category("Scriptos/Conversation")]
	public class SetInteractionPromptVisibility : ActionTask<InteractionTrigger> 
	{
        public BBParameter<bool> Visible;
		
		public SetInteractionPromptVisibility()
		{
		}
		
		protected override string info
		{
			get{ return "Set "+agentInfo+" Prompt Visible = "+Visible; }
		}

        protected override void OnExecute()
        {
            base.OnExecute();

            // A missing agent is skipped instead of throwing, and the action still ends normally.
            if (agent != null)
            {
                agent.ShowPrompt(Visible.value);
            }

            EndAction();
        }
	}
