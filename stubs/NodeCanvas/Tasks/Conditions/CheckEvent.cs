// Replacement of NodeCanvas: CheckEvent, CheckEvent<T> and CheckEventValue<T>, true once when the graph receives the named event (with a value).
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions
{
	public abstract class GraphEventCondition : ConditionTask
	{
		protected override bool OnCheck()
		{
			return false;
		}

		protected abstract void OnCustomEvent(EventData eventData);

		protected static bool Matches(BBParameter<string> eventName, EventData eventData)
		{
			return string.Equals(eventName.value, eventData.name, System.StringComparison.OrdinalIgnoreCase);
		}
	}

	[Category("✫ Utility")]
	[Description("Check if an event is received and return true for one frame")]
	[EventReceiver("OnCustomEvent")]
	public class CheckEvent : GraphEventCondition
	{
		[RequiredField]
		public BBParameter<string> eventName;

		protected override string info
		{
			get { return "[" + eventName + "]"; }
		}

		protected override void OnCustomEvent(EventData eventData)
		{
			if (Matches(eventName, eventData))
				YieldReturn(true);
		}
	}

	[Category("✫ Utility")]
	[Description("Check if an event with a value is received, save the value and return true for one frame")]
	[EventReceiver("OnCustomEvent")]
	public class CheckEvent<T> : GraphEventCondition
	{
		[RequiredField]
		public BBParameter<string> eventName;
		[BlackboardOnly]
		public BBParameter<T> saveEventValue;

		protected override string info
		{
			get { return "[" + eventName + "]" + (saveEventValue.isDefined ? "\n" + saveEventValue + " = EventValue" : ""); }
		}

		protected override void OnCustomEvent(EventData eventData)
		{
			if (!Matches(eventName, eventData))
				return;
			object value = eventData.value;
			if (value is T)
				saveEventValue.value = (T)value;
			YieldReturn(true);
		}
	}

	[Category("✫ Utility")]
	[Description("Check if an event is received with a value equal to the one given, and return true for one frame")]
	[EventReceiver("OnCustomEvent")]
	public class CheckEventValue<T> : GraphEventCondition
	{
		[RequiredField]
		public BBParameter<string> eventName;
		public BBParameter<T> value;

		protected override string info
		{
			get { return "Event [" + eventName + "].value == " + value; }
		}

		protected override void OnCustomEvent(EventData eventData)
		{
			if (!Matches(eventName, eventData))
				return;
			object received = eventData.value;
			if (received is T && Equals((T)received, value.value))
				YieldReturn(true);
		}
	}
}
