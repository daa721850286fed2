// Replacement of NodeCanvas: BBParameter, a task field that is either a literal value or bound by name to a blackboard variable.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace NodeCanvas.Framework
{
	[Serializable]
	public abstract class BBParameter
	{
		string m_Name;
		IBlackboard m_Bb;

		public string name
		{
			get { return m_Name; }
			set
			{
				m_Name = value;
			}
		}

		public bool useBlackboard
		{
			get { return m_Name != null; }
			set
			{
				if (value && m_Name == null)
					name = string.Empty;
				if (!value)
					name = null;
			}
		}

		public bool isNone
		{
			get { return m_Name == string.Empty; }
		}

		public bool isDefined
		{
			get { return !string.IsNullOrEmpty(m_Name); }
		}

		public bool isNull
		{
			get
			{
				object v = objectValue;
				if (v is UnityEngine.Object)
					return (UnityEngine.Object)v == null;
				return v == null;
			}
		}

		public IBlackboard bb
		{
			get { return m_Bb; }
			set
			{
				m_Bb = value;
			}
		}

		public object value
		{
			get { return objectValue; }
			set { objectValue = value; }
		}

		protected abstract object objectValue { get; set; }

		public abstract Type varType { get; }

		protected Variable ResolveVariable(bool createIfMissing)
		{
			if (!isDefined)
				return null;
			IBlackboard target = m_Bb;
			string varName = m_Name;
			int slash = varName.IndexOf('/');
			if (slash > 0)
			{
				GlobalBlackboard global = GlobalBlackboard.Find(varName.Substring(0, slash));
				if (global != null)
				{
					target = global;
					varName = varName.Substring(slash + 1);
				}
			}
			if (target == null)
				return null;
			Variable found = target.GetVariable(varName, null);
			if (found == null && createIfMissing)
				found = target.AddVariable(varName, varType);
			return found;
		}

		public override string ToString()
		{
			if (isNone)
				return "NONE";
			if (useBlackboard)
				return "$" + m_Name;
			object v = objectValue;
			if (v == null || (v is UnityEngine.Object && (UnityEngine.Object)v == null))
				return "NULL";
			return v.ToString();
		}

		public static void SetBBFields(object o, IBlackboard bb)
		{
			foreach (BBParameter p in GetObjectBBParameters(o))
				p.bb = bb;
		}

		public static IEnumerable<BBParameter> GetObjectBBParameters(object o)
		{
			if (o == null)
				yield break;
			for (Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(BBParameter).IsAssignableFrom(f.FieldType))
					{
						BBParameter p = (BBParameter)f.GetValue(o);
						if (p != null)
							yield return p;
					}
					else if (typeof(IEnumerable<BBParameter>).IsAssignableFrom(f.FieldType))
					{
						IEnumerable<BBParameter> list = (IEnumerable<BBParameter>)f.GetValue(o);
						if (list == null)
							continue;
						foreach (BBParameter p in list)
						{
							if (p != null)
								yield return p;
						}
					}
				}
			}
		}

		internal static void CreateMissingFields(object o)
		{
			for (Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(BBParameter).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && !f.IsInitOnly && f.GetValue(o) == null)
						f.SetValue(o, Activator.CreateInstance(f.FieldType));
				}
			}
		}
	}

	[Serializable]
	public class BBParameter<T> : BBParameter
	{
		T m_Value;

		public BBParameter()
		{
		}

		public BBParameter(T value)
		{
			m_Value = value;
		}

		public new T value
		{
			get
			{
				if (!useBlackboard)
					return m_Value;
				Variable variable = ResolveVariable(false);
				if (variable == null)
					return default(T);
				Variable<T> typed = variable as Variable<T>;
				if (typed != null)
					return typed.value;
				object v = variable.value;
				return v is T ? (T)v : default(T);
			}
			set
			{
				if (!useBlackboard)
				{
					m_Value = value;
					return;
				}
				Variable variable = ResolveVariable(true);
				if (variable == null)
					return;
				Variable<T> typed = variable as Variable<T>;
				if (typed != null)
					typed.value = value;
				else
					variable.value = value;
			}
		}

		protected override object objectValue
		{
			get { return value; }
			set { this.value = value == null ? default(T) : (T)value; }
		}

		public override Type varType
		{
			get { return typeof(T); }
		}

		public static implicit operator BBParameter<T>(T value)
		{
			return new BBParameter<T>(value);
		}
	}
}
