// Stand-in of the Unity engine: the player loop, the host's one call that ticks a frame (Engine.Tick).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class Engine
	{
		static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		static readonly List<Component> s_Behaviours = new List<Component>();
		static readonly List<Object> s_Assets = new List<Object>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_DelayedDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static readonly Dictionary<Type, int> s_ExecutionOrder = new Dictionary<Type, int>();
		static float s_FixedAccumulator;

		public static bool quitRequested { get; private set; }

		public static void Reset(string firstScene = "Boot")
		{
			foreach (GameObject go in s_GameObjects.ToArray())
			{
				if (!go.m_Destroyed && go.transform.parent == null)
					DestroyNow(go);
			}
			foreach (Object o in s_Assets.ToArray())
				DestroyNow(o);
			s_GameObjects.Clear();
			s_Behaviours.Clear();
			s_Assets.Clear();
			s_DestroyQueue.Clear();
			s_DelayedDestroys.Clear();
			s_FixedAccumulator = 0f;
			Coroutines.Reset();
			Invokes.Reset();
			s_ExecutionOrder.Clear();
			Time.Reset();
			Application.Reset();
			SceneData.Reset(firstScene);
			quitRequested = false;
			ResetSystems();
		}

		static void ResetSystems()
		{
			PhysicsReset();
			AnimationReset();
			MiscReset();
			UIReset();
		}

		static partial void PhysicsReset();

		static partial void AnimationReset();

		static partial void MiscReset();

		static partial void UIReset();

		static partial void PhysicsStep();

		static partial void AnimationUpdate();

		static partial void MiscUpdate();

		static partial void UILateUpdate();

		static partial void Render();

		public static void Tick()
		{
			Tick(1f / 60f);
		}

		public static void Tick(float deltaTime)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = deltaTime;
			Time.unscaledTime += deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			Time.s_DeltaTime = Mathf.Min(deltaTime, Time.maximumDeltaTime) * Time.timeScale;
			RunStarts();
			s_FixedAccumulator += Time.s_DeltaTime;
			Time.s_InFixedStep = true;
			while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				s_FixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Time.fixedUnscaledTime += Time.fixedDeltaTime;
				RunStarts();
				SendToAll("FixedUpdate");
				PhysicsStep();
				Coroutines.ResumeFixedUpdate();
			}
			Time.s_InFixedStep = false;
			Time.time += Time.s_DeltaTime;
			RunStarts();
			SendToAll("Update");
			Invokes.Run();
			Coroutines.ResumeUpdate();
			MiscUpdate();
			AnimationUpdate();
			SendToAll("LateUpdate");
			UILateUpdate();
			Render();
			Coroutines.ResumeEndOfFrame();
			ProcessDestroys();
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames && !quitRequested; i++)
				Tick();
		}

		static void RunStarts()
		{
			foreach (Component c in s_Behaviours.ToArray())
			{
				if (!c.m_Started && c.m_Awoken && !c.m_Destroyed && ((Behaviour)c).isActiveAndEnabled)
				{
					c.m_Started = true;
					InvokeMessage(c, "Start", null, false);
				}
			}
		}

		static void SendToAll(string message)
		{
			foreach (Component c in s_Behaviours.ToArray())
			{
				if (c.m_Started && !c.m_Destroyed && ((Behaviour)c).isActiveAndEnabled)
					InvokeMessage(c, message, null, false);
			}
		}

		// A message to the enabled scripts on one object, as a camera's render messages and an animator's OnAnimatorMove go.
		internal static void SendToEnabledScripts(GameObject go, string message)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_Destroyed && ((MonoBehaviour)c).isActiveAndEnabled)
					InvokeMessage(c, message, null, false);
			}
		}

		internal static void RegisterObject(Object o)
		{
			if (o is GameObject)
				s_GameObjects.Add((GameObject)o);
			else if (o is ScriptableObject)
				s_Assets.Add(o);
		}

		internal static IEnumerable<GameObject> AllGameObjects()
		{
			foreach (GameObject go in s_GameObjects.ToArray())
			{
				if (!go.m_Destroyed)
					yield return go;
			}
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
		{
			if (typeof(GameObject).IsAssignableFrom(type))
			{
				foreach (GameObject go in AllGameObjects())
				{
					if (includeInactive || go.activeInHierarchy)
						yield return go;
				}
				yield break;
			}
			if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
			{
				foreach (GameObject go in AllGameObjects())
				{
					if (!includeInactive && !go.activeInHierarchy)
						continue;
					foreach (Component c in go.m_Components.ToArray())
					{
						if (!c.m_Destroyed && type.IsInstanceOfType(c))
							yield return c;
					}
				}
			}
			if (!typeof(Component).IsAssignableFrom(type))
			{
				foreach (Object o in s_Assets.ToArray())
				{
					if (!o.m_Destroyed && type.IsInstanceOfType(o))
						yield return o;
				}
			}
		}

		internal static void OnComponentAdded(Component c)
		{
			if (c is MonoBehaviour)
			{
				int order = ExecutionOrder(c.GetType());
				int index = s_Behaviours.Count;
				while (index > 0 && ExecutionOrder(s_Behaviours[index - 1].GetType()) > order)
					index--;
				s_Behaviours.Insert(index, c);
			}
			if (c.gameObject.activeInHierarchy)
			{
				Awake(c);
				Enable(c);
			}
		}

		static void Awake(Component c)
		{
			if (c.m_Awoken || c.m_Destroyed)
				return;
			c.m_Awoken = true;
			InvokeMessage(c, "Awake", null, false);
		}

		static void Enable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (c.m_OnEnableCalled || c.m_Destroyed || (b != null && !b.enabled))
				return;
			c.m_OnEnableCalled = true;
			InvokeMessage(c, "OnEnable", null, false);
		}

		static void Disable(Component c)
		{
			if (!c.m_OnEnableCalled)
				return;
			c.m_OnEnableCalled = false;
			InvokeMessage(c, "OnDisable", null, false);
		}

		internal static void OnBehaviourEnabledChanged(Behaviour b, bool enabled)
		{
			if (enabled)
			{
				Awake(b);
				Enable(b);
			}
			else
				Disable(b);
		}

		internal static void OnHierarchyActiveChanged(GameObject go, bool active)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (active)
				{
					Awake(c);
					if (go.activeInHierarchy)
						Enable(c);
				}
				else
				{
					Disable(c);
					if (c is MonoBehaviour)
						Coroutines.StopAll((MonoBehaviour)c);
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				if (child.gameObject.activeSelf && child.gameObject.activeInHierarchy == active)
					OnHierarchyActiveChanged(child.gameObject, active);
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (delay > 0f)
				s_DelayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			else if (!s_DestroyQueue.Contains(obj))
				s_DestroyQueue.Add(obj);
		}

		static void ProcessDestroys()
		{
			foreach (KeyValuePair<Object, float> pair in s_DelayedDestroys.ToArray())
			{
				if (Time.time >= pair.Value)
				{
					s_DelayedDestroys.Remove(pair);
					if (!s_DestroyQueue.Contains(pair.Key))
						s_DestroyQueue.Add(pair.Key);
				}
			}
			while (s_DestroyQueue.Count > 0)
			{
				Object o = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				if (o)
					DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Component c in go.m_Components.ToArray())
					Disable(c);
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c is MonoBehaviour)
						Coroutines.StopAll((MonoBehaviour)c);
					if (c.m_Awoken)
						InvokeMessage(c, "OnDestroy", null, false);
					c.m_Destroyed = true;
					c.OnDestroyInternal();
					s_Behaviours.Remove(c);
				}
				foreach (Transform child in go.transform.m_Children.ToArray())
					DestroyNow(child.gameObject);
				Transform parent = go.transform.parent;
				if (parent != null && !parent.m_Destroyed)
					parent.m_Children.Remove(go.transform);
				go.m_Scene.roots.Remove(go);
				go.m_Destroyed = true;
				s_GameObjects.Remove(go);
				return;
			}
			Component component = obj as Component;
			if (component != null)
			{
				if (component is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				Disable(component);
				if (component is MonoBehaviour)
					Coroutines.StopAll((MonoBehaviour)component);
				if (component.m_Awoken)
					InvokeMessage(component, "OnDestroy", null, false);
				component.m_Destroyed = true;
				component.OnDestroyInternal();
				s_Behaviours.Remove(component);
				if (component.gameObject != null)
					component.gameObject.RemoveComponent(component);
				return;
			}
			obj.OnDestroyInternal();
			obj.m_Destroyed = true;
			s_Assets.Remove(obj);
		}

		/// <summary>The project's script execution order: behaviours of a type with a lower order get each message first (0 unless set).</summary>
		public static void SetExecutionOrder(Type type, int order)
		{
			s_ExecutionOrder[type] = order;
		}

		static int ExecutionOrder(Type type)
		{
			int order;
			s_ExecutionOrder.TryGetValue(type, out order);
			return order;
		}

		internal static void OnQuit()
		{
			quitRequested = true;
			foreach (Component c in s_Behaviours.ToArray())
			{
				if (!c.m_Destroyed)
					InvokeMessage(c, "OnApplicationQuit", null, false);
			}
		}

		internal static MethodInfo[] FindMethods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_Methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				s_Methods[type] = byName;
			}
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 2 && !m.IsAbstract && !m.ContainsGenericParameters)
						list.Add(m);
				}
				if (list.Count > 0)
					break;
			}
			found = list.ToArray();
			byName[name] = found;
			return found;
		}

		internal static object CallMethod(object target, string name, object arg)
		{
			object result;
			Call(target, name, arg, out result);
			return result;
		}

		static bool Call(object target, string name, object arg, out object result)
		{
			result = null;
			MethodInfo[] methods = FindMethods(target.GetType(), name);
			if (methods.Length == 0)
				return false;
			MethodInfo chosen = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
				{
					chosen = m;
					break;
				}
			}
			if (chosen == null)
			{
				foreach (MethodInfo m in methods)
				{
					if (m.GetParameters().Length == 0)
						chosen = m;
				}
			}
			if (chosen == null)
				return false;
			try
			{
				result = chosen.Invoke(target, chosen.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static bool InvokeMessage(Component c, string name, object arg, bool sendMessage)
		{
			object result;
			bool found = Call(c, name, arg, out result);
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = c as MonoBehaviour;
			if (routine != null && mb != null && mb.gameObject.activeInHierarchy)
				Coroutines.Start(mb, routine, name);
			return found;
		}
	}
}
