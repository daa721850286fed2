// Replacement of ParadoxNotion: the Design attributes that describe tasks and their fields.
using System;

namespace ParadoxNotion.Design
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field)]
	public class CategoryAttribute : Attribute
	{
		public readonly string category;

		public CategoryAttribute(string category)
		{
			this.category = category;
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field)]
	public class NameAttribute : Attribute
	{
		public readonly string name;
		public readonly int priority;

		public NameAttribute(string name, int priority = 0)
		{
			this.name = name;
			this.priority = priority;
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	public class DescriptionAttribute : Attribute
	{
		public readonly string description;

		public DescriptionAttribute(string description)
		{
			this.description = description;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RequiredFieldAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SliderFieldAttribute : Attribute
	{
		public readonly float min;
		public readonly float max;

		public SliderFieldAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}

		public SliderFieldAttribute(int min, int max)
		{
			this.min = min;
			this.max = max;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class EventReceiverAttribute : Attribute
	{
		public readonly string[] eventMessages;

		public EventReceiverAttribute(params string[] args)
		{
			eventMessages = args;
		}
	}
}
