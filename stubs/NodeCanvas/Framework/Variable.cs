// Replacement of NodeCanvas: Variable, a named value held by a blackboard.
using System;
using UnityEngine;

namespace NodeCanvas.Framework
{
	[Serializable]
	public abstract class Variable
	{
		[SerializeField]
		string m_Name;

		public string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public object value
		{
			get { return objectValue; }
			set { objectValue = value; }
		}

		protected abstract object objectValue { get; set; }

		public abstract Type varType { get; }

		public virtual bool hasBinding
		{
			get { return false; }
		}

		public event Action<string, object> onValueChanged;

		protected void OnValueChanged(object newValue)
		{
			if (onValueChanged != null)
				onValueChanged(name, newValue);
		}

		public override string ToString()
		{
			return name;
		}
	}

	[Serializable]
	public class Variable<T> : Variable
	{
		[SerializeField]
		T m_Value;

		public Variable()
		{
		}

		public Variable(string name, T value)
		{
			this.name = name;
			m_Value = value;
		}

		public new T value
		{
			get { return m_Value; }
			set { SetValue(value); }
		}

		protected override object objectValue
		{
			get { return m_Value; }
			set { SetValue(value == null ? default(T) : (T)value); }
		}

		public override Type varType
		{
			get { return typeof(T); }
		}

		public void SetValue(T newValue)
		{
			bool changed = !Equals(m_Value, newValue);
			m_Value = newValue;
			if (changed)
				OnValueChanged(newValue);
		}
	}
}
