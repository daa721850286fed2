// Replacement of NodeCanvas: SendMessage<T>, calls a method by name on the agent's GameObject with an argument.
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Category("GameObject")]
	[Description("SendMessage to the agent, optionally with an argument")]
	public class SendMessage<T> : ActionTask<Transform>
	{
		[RequiredField]
		public BBParameter<string> methodName;
		public BBParameter<T> argument;

		protected override string info
		{
			get { return "Message " + methodName + "(" + argument + ")"; }
		}

		protected override void OnExecute()
		{
			if (argument.isNull)
				agent.gameObject.SendMessage(methodName.value);
			else
				agent.gameObject.SendMessage(methodName.value, argument.value);
			EndAction(true);
		}
	}
}
