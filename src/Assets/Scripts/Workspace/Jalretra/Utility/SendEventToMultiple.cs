/*
 * Two tasks that send a named graph event to every GraphOwner in a list once a delay has passed.
 * Both add a MessageRouter to the agent in OnInit if it lacks one, then wait in OnUpdate until the
 * task's elapsed time exceeds the delay before sending and ending with success. The generic form
 * carries a typed value and also sends the event to its own GraphOwner agent first.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;
using System.Collections.Generic;
using ParadoxNotion.Services;

namespace NodeCanvas.Tasks.Actions
{

	[Category("✫ Utility")]
	[Description("Send a graph event to multiple receivers. Use along with the \'Check Event\' Condition")]
	public class SendEventToMultiple : ActionTask
	{

		public BBParameter<float> delay;
		[RequiredField]
		public BBParameter<string> eventName;
		public BBParameter<List<GraphOwner>> graphOwners;

		protected override string info
		{
			// The delay suffix is shown only for delays above zero.
			get { return string.Concat("Send Event [", eventName, "]", (delay.value > 0) ? string.Concat(" after ", delay, " sec.") : string.Empty); }
		}

		protected override string OnInit( )
		{
			if (agent.GetComponent<MessageRouter>() == null)
			{
				agent.gameObject.AddComponent<MessageRouter>();
			}
			return null;
		}

		protected override void OnUpdate()
		{
			if (elapsedTime > delay.value)
			{
				// This form reaches only the listed owners, not the agent.
				for (var i = 0; i < graphOwners.value.Count; i++)
				{
					graphOwners.value[i].SendEvent(new EventData(eventName.value));
				}

				EndAction();
			}
		}
	}


	[Category("✫ Utility")]
	[Description("Send a graph event with T value to multiple receivers. Use along with the \'Check Event\' Condition")]
	public class SendEventToMultiple< T > : ActionTask <GraphOwner>
	{

		public BBParameter<float> delay;
		[RequiredField]
		public BBParameter<string> eventName;
		public BBParameter<T> eventValue;
		public BBParameter<List<GraphOwner>> graphOwners;

		protected override string info
		{
			get { return string.Format("Send Event [{0}] ({1}){2}", eventName, eventValue, (delay.value > 0) ? string.Concat(" after ", delay, " sec.") : string.Empty); }
		}

		protected override string OnInit()
		{
			if (agent.GetComponent<MessageRouter>() == null)
			{
				agent.gameObject.AddComponent<MessageRouter>();
			}
			return null;
		}

		protected override void OnUpdate()
		{
			if (elapsedTime > delay.value)
			{
				// The agent gets the event before any listed owner.
				agent.SendEvent(new EventData<T>(eventName.value, eventValue.value));

                // The count check skips an empty list; the agent has already received the event
                // either way.
                if (graphOwners.value.Count > 0)
                {
					for (var i = 0; i < graphOwners.value.Count; i++)
					{
						// Each receiver gets its own EventData instance carrying the same name and
						// value.
						graphOwners.value[i].SendEvent(new EventData<T>(eventName.value, eventValue.value));
					}
				}

				EndAction();
			}
		}
	}
}
