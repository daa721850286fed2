// Replacement of Rewired: ActionIdProperty and the Rewired.Dev attribute on generated action id constants.
using System;

namespace Rewired
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class ActionIdPropertyAttribute : UnityEngine.PropertyAttribute
	{
		public ActionIdPropertyAttribute(Type type)
		{
			this.type = type;
		}

		public Type type { get; private set; }
	}
}

namespace Rewired.Dev
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class ActionIdFieldInfoAttribute : Attribute
	{
		public string categoryName { get; set; }

		public string friendlyName { get; set; }
	}
}
