// Replacement of NodeCanvas: SendEvent and SendEvent<T>, send a graph event (with a value) to the agent's graph owner, or to all running graphs.
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
	[Category("✫ Utility")]
	[Description("Send a graph event with a value. Use along with the 'Check Event' condition")]
	public class SendEvent<T> : ActionTask<GraphOwner>
	{
		[RequiredField]
		public BBParameter<string> eventName;
		public BBParameter<T> eventValue;
		public BBParameter<float> delay;
		public bool sendGlobal;

		protected override string info
		{
			get { return (sendGlobal ? "Global " : "") + "Send Event [" + eventName + "] (" + eventValue + ")" + (delay.value > 0f ? " after " + delay + " sec." : ""); }
		}

		protected override void OnExecute()
		{
			if (delay.value <= 0f)
				Send();
		}

		protected override void OnUpdate()
		{
			if (elapsedTime >= delay.value)
				Send();
		}

		void Send()
		{
			EventData<T> eventData = new EventData<T>(eventName.value, eventValue.value);
			if (sendGlobal)
				Graph.SendGlobalEvent(eventData);
			else
				agent.SendEvent(eventData);
			EndAction(true);
		}
	}
}
