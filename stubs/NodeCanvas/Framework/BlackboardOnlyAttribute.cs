// Replacement of NodeCanvas: BlackboardOnlyAttribute, marks a BBParameter field that must be bound to a blackboard variable.
global using BlackboardOnlyAttribute = NodeCanvas.Framework.BlackboardOnlyAttribute;

using System;

namespace NodeCanvas.Framework
{
	[AttributeUsage(AttributeTargets.Field)]
	public class BlackboardOnlyAttribute : Attribute
	{
	}
}
