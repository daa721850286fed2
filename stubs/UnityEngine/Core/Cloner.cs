// Stand-in of the Unity engine: Instantiate's deep copy of an object or a GameObject hierarchy, as serialization would make it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject sourceGo = original as GameObject;
			if (sourceGo == null && original is Component)
				sourceGo = ((Component)original).gameObject;
			if (sourceGo == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject)
					((ScriptableObject)copy).Enable();
				return copy;
			}
			GameObject root = CloneHierarchy(sourceGo, map, true);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			}
			Transform t = root.transform;
			Transform src = sourceGo.transform;
			if (parent != null)
			{
				t.SetParent(parent, false);
				if (position.HasValue)
				{
					t.position = position.Value;
					t.rotation = rotation.Value;
				}
				else if (worldSpace)
				{
					t.position = src.position;
					t.rotation = src.rotation;
				}
			}
			else
			{
				t.position = position.HasValue ? position.Value : src.position;
				t.rotation = rotation.HasValue ? rotation.Value : src.rotation;
			}
			root.SetActiveSilently(sourceGo.activeSelf);
			if (root.activeInHierarchy)
				Engine.OnHierarchyActiveChanged(root, true);
			return original is GameObject ? (Object)root : (Object)map[original];
		}

		static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map, bool isRoot)
		{
			GameObject go = new GameObject(isRoot ? source.name + "(Clone)" : source.name);
			go.SetActiveSilently(false);
			go.layer = source.layer;
			go.tag = source.tag;
			go.isStatic = source.isStatic;
			go.hideFlags = source.hideFlags;
			map[source] = go;
			foreach (Component c in source.m_Components.ToArray())
			{
				if (c.m_Destroyed)
					continue;
				if (c is Transform)
				{
					if (c.GetType() != typeof(Transform))
						go.AddComponent(c.GetType());
					Transform t = go.transform;
					Transform st = (Transform)c;
					map[c] = t;
					CopyFields(c, t, map);
					t.localPosition = st.localPosition;
					t.localRotation = st.localRotation;
					t.localScale = st.localScale;
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = copy;
				if (c is Behaviour)
					((Behaviour)copy).enabled = ((Behaviour)c).enabled;
				go.AddClonedComponent(copy);
			}
			foreach (Transform child in source.transform.m_Children.ToArray())
			{
				GameObject childCopy = CloneHierarchy(child.gameObject, map, false);
				childCopy.transform.SetParent(go.transform, false);
				childCopy.SetActiveSilently(child.gameObject.activeSelf);
			}
			return go;
		}

		// Unity's serializer never leaves a serialized field of a serializable class, array, list or string null.
		internal static void FillSerializedDefaults(object target, int depth = 0)
		{
			if (depth > 7 || IsEngineType(target.GetType()))
				return;
			foreach (FieldInfo f in GetFields(target.GetType()))
			{
				Type ft = f.FieldType;
				if (ft.IsValueType && !ft.IsPrimitive && !ft.IsEnum && !IsEngineType(ft) && !IsEngineType(f.DeclaringType) && ft.IsDefined(typeof(SerializableAttribute), false))
				{
					object boxed = f.GetValue(target);
					FillSerializedDefaults(boxed, depth + 1);
					f.SetValue(target, boxed);
				}
				if (f.GetValue(target) != null || IsEngineType(f.DeclaringType))
					continue;
				object value = null;
				if (ft == typeof(string))
					value = "";
				else if (ft.IsArray)
					value = Array.CreateInstance(ft.GetElementType(), 0);
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					value = Activator.CreateInstance(ft);
				else if (!ft.IsValueType && !typeof(Object).IsAssignableFrom(ft) && !IsEngineType(ft) && IsSerializableType(ft) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				{
					value = Activator.CreateInstance(ft, true);
					FillSerializedDefaults(value, depth + 1);
				}
				if (value != null)
					f.SetValue(target, value);
			}
		}

		static bool IsEngineType(Type t)
		{
			return t.Assembly == typeof(Object).Assembly;
		}

		static FieldInfo[] GetFields(Type type)
		{
			FieldInfo[] result;
			if (s_Fields.TryGetValue(type, out result))
				return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Transform) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly && !IsEngineType(t))
						continue;
					if (!IsEngineType(t) && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false) && !f.IsDefined(typeof(SerializeReference), false))
						continue;
					if (!IsEngineType(t) && !IsSerializableType(f.FieldType))
						continue;
					list.Add(f);
				}
			}
			result = list.ToArray();
			s_Fields[type] = result;
			return result;
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializableType(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object))
				return false;
			return IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in GetFields(source.GetType()))
				f.SetValue(target, Copy(f.GetValue(source), map));
		}

		static object Copy(object value, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate || value is Type || value is Scene)
				return value;
			object existing;
			if (!t.IsValueType && map.TryGetValue(value, out existing))
				return existing;
			if (value is Object)
				return value;
			if (value is Array)
			{
				Array source = (Array)value;
				Array copy = (Array)source.Clone();
				map[value] = copy;
				if (source.Rank == 1)
				{
					for (int i = 0; i < source.Length; i++)
						copy.SetValue(Copy(source.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList && t.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (object item in (IList)value)
					copy.Add(Copy(item, map));
				return copy;
			}
			if (value is IDictionary && t.IsGenericType)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (DictionaryEntry entry in (IDictionary)value)
					copy[Copy(entry.Key, map)] = Copy(entry.Value, map);
				return copy;
			}
			if (t.IsValueType)
			{
				if (!HasReferences(t))
					return value;
				object boxed = RuntimeHelpers.GetUninitializedObject(t);
				CopyStructFields(value, boxed, map);
				return boxed;
			}
			if (!IsSerializableType(t))
				return value;
			object instance = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			map[value] = instance;
			CopyFields(value, instance, map);
			return instance;
		}

		static readonly Dictionary<Type, bool> s_HasReferences = new Dictionary<Type, bool>();

		static bool HasReferences(Type t)
		{
			bool result;
			if (s_HasReferences.TryGetValue(t, out result))
				return result;
			s_HasReferences[t] = false;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Type ft = f.FieldType;
				if (!ft.IsValueType || (!ft.IsPrimitive && !ft.IsEnum && ft != t && HasReferences(ft)))
					result = true;
			}
			s_HasReferences[t] = result;
			return result;
		}

		static void CopyStructFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(target, Copy(f.GetValue(source), map));
			}
		}
	}
}
