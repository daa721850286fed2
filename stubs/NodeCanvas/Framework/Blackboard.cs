// Replacement of NodeCanvas: Blackboard, the component holding a GameObject's graph variables by name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace NodeCanvas.Framework
{
	public class Blackboard : MonoBehaviour, IBlackboard
	{
		[SerializeField]
		Dictionary<string, Variable> m_Variables = new Dictionary<string, Variable>();

		public Dictionary<string, Variable> variables
		{
			get { return m_Variables; }
			set { m_Variables = value ?? new Dictionary<string, Variable>(); }
		}

		public Variable AddVariable(string varName, object value)
		{
			Variable variable = AddVariable(varName, value != null ? value.GetType() : typeof(object));
			variable.value = value;
			return variable;
		}

		public Variable<T> AddVariable<T>(string varName, T value)
		{
			Variable<T> variable = new Variable<T>(varName, value);
			m_Variables[varName] = variable;
			return variable;
		}

		public Variable AddVariable(string varName, Type type)
		{
			Variable variable = (Variable)Activator.CreateInstance(typeof(Variable<>).MakeGenericType(type));
			variable.name = varName;
			m_Variables[varName] = variable;
			return variable;
		}

		public Variable GetVariable(string varName, Type ofType = null)
		{
			Variable variable;
			if (varName == null || !m_Variables.TryGetValue(varName, out variable))
				return null;
			if (ofType == null || ofType.IsAssignableFrom(variable.varType) || (variable.value != null && ofType.IsInstanceOfType(variable.value)))
				return variable;
			return null;
		}

		public Variable<T> GetVariable<T>(string varName)
		{
			return GetVariable(varName, typeof(T)) as Variable<T>;
		}

		public T GetValue<T>(string varName)
		{
			Variable variable = GetVariable(varName, typeof(T));
			if (variable == null || !(variable.value is T))
				return default(T);
			return (T)variable.value;
		}

		public Variable SetValue(string varName, object value)
		{
			Variable variable;
			if (!m_Variables.TryGetValue(varName, out variable))
				return AddVariable(varName, value);
			if (value != null && !variable.varType.IsInstanceOfType(value))
			{
				Debug.LogError("Can't set a value of type '" + value.GetType().Name + "' to Blackboard Variable '" + varName + "' of type '" + variable.varType.Name + "'");
				return null;
			}
			variable.value = value;
			return variable;
		}

		public string Serialize()
		{
			StringBuilder json = new StringBuilder("{");
			bool first = true;
			foreach (KeyValuePair<string, Variable> pair in m_Variables)
			{
				if (!first)
					json.Append(',');
				first = false;
				json.Append(Quote(pair.Key)).Append(':').Append(ToJson(pair.Value.value));
			}
			return json.Append('}').ToString();
		}

		static string ToJson(object value)
		{
			if (value == null)
				return "null";
			if (value is bool)
				return (bool)value ? "true" : "false";
			if (value is float || value is double || value is int || value is long || value is short || value is byte || value is uint)
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			if (value is IFormattable && !(value is Enum))
				return Quote(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
			return Quote(value.ToString());
		}

		static string Quote(string s)
		{
			return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}
	}
}
