// Replacement of ParadoxNotion: EventData, a named graph event with an optional value.
namespace ParadoxNotion
{
	public class EventData
	{
		public string name { get; private set; }

		public object value
		{
			get { return valueBoxed; }
		}

		public virtual object valueBoxed
		{
			get { return null; }
		}

		public EventData(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class EventData<T> : EventData
	{
		public new T value { get; private set; }

		public override object valueBoxed
		{
			get { return value; }
		}

		public EventData(string name, T value) : base(name)
		{
			this.value = value;
		}
	}
}
