// Stand-in of the Unity engine: Animator, AnimatorStateInfo, AnimatorClipInfo, AnimatorTransitionInfo, StateMachineBehaviour.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

	public enum DurationUnit { Fixed = 0, Normalized = 1 }

	public struct AnimatorStateInfo
	{
		int m_FullPath;
		int m_ShortName;
		int m_Tag;
		float m_NormalizedTime;
		float m_Length;
		float m_Speed;
		float m_SpeedMultiplier;
		bool m_Loop;

		internal AnimatorStateInfo(int fullPath, int shortName, int tag, float normalizedTime, float length, float speed, float speedMultiplier, bool loop)
		{
			m_FullPath = fullPath;
			m_ShortName = shortName;
			m_Tag = tag;
			m_NormalizedTime = normalizedTime;
			m_Length = length;
			m_Speed = speed;
			m_SpeedMultiplier = speedMultiplier;
			m_Loop = loop;
		}

		public int fullPathHash { get { return m_FullPath; } }
		public int shortNameHash { get { return m_ShortName; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public float speed { get { return m_Speed; } }

		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == m_FullPath || hash == m_ShortName;
		}
	}

	public struct AnimatorClipInfo
	{
		AnimationClip m_Clip;
		float m_Weight;

		internal AnimatorClipInfo(AnimationClip clip, float weight)
		{
			m_Clip = clip;
			m_Weight = weight;
		}

		public AnimationClip clip { get { return m_Clip; } }
	}

	public struct AnimatorTransitionInfo
	{
		int m_FullPath;
		int m_UserName;
		float m_NormalizedTime;
		float m_Duration;
		bool m_AnyState;
		DurationUnit m_Unit;

		internal AnimatorTransitionInfo(int fullPath, float normalizedTime, float duration, DurationUnit unit)
		{
			m_FullPath = fullPath;
			m_UserName = 0;
			m_NormalizedTime = normalizedTime;
			m_Duration = duration;
			m_AnyState = false;
			m_Unit = unit;
		}
		public float duration { get { return m_Duration; } }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public sealed class Animator : Behaviour
	{
		class Parameter
		{
			public string name;
			public int hash;
			public AnimatorControllerParameterType type;
			public float value;
			public float defaultValue;
		}

		class State
		{
			public string name;
			public int fullPathHash;
			public int shortNameHash;
			public int tagHash;
			public AnimationClip clip;
			public float length = 1f;
			public float speed = 1f;
			public bool loop;
			public float time;

			public float normalizedTime { get { return length > 0f ? time / length : 0f; } }
		}

		class Layer
		{
			public string name;
			public float weight;
			public State current;
			public State next;
			public float transitionDuration;
			public float transitionElapsed;
			public DurationUnit transitionUnit;
			public bool entered;
		}

		class BehaviourBinding
		{
			public StateMachineBehaviour behaviour;
			public int layer;
			public int stateHash;
		}

		static readonly List<Animator> s_Animators = new List<Animator>();
		static readonly Dictionary<int, string> s_HashNames = new Dictionary<int, string>();
		static uint[] s_CrcTable;

		RuntimeAnimatorController m_Controller;
		List<Parameter> m_Parameters = new List<Parameter>();
		List<Layer> m_Layers = new List<Layer>();
		List<BehaviourBinding> m_Behaviours = new List<BehaviourBinding>();
		bool m_Initialized;

		public float speed { get; set; } = 1f;
		public AnimatorUpdateMode updateMode { get; set; }
		public bool keepAnimatorControllerStateOnDisable { get; set; }
		public bool fireEvents { get; set; } = true;
		public bool logWarnings { get; set; } = true;
		public Vector3 velocity { get { return Vector3.zero; } }

		public Vector3 rootPosition
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rootRotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set
			{
				if (ReferenceEquals(m_Controller, value))
					return;
				m_Controller = value;
				Rebind();
			}
		}

		internal override void Attach(GameObject go)
		{
			base.Attach(go);
			if (!s_Animators.Contains(this))
				s_Animators.Add(this);
		}

		internal override void OnDestroyInternal()
		{
			s_Animators.Remove(this);
			base.OnDestroyInternal();
		}

		void OnDisable()
		{
			if (!keepAnimatorControllerStateOnDisable)
				m_Initialized = false;
		}

		internal static void UpdateAll()
		{
			foreach (Animator a in s_Animators.ToArray())
			{
				if (a.m_Destroyed || !a.isActiveAndEnabled)
					continue;
				float dt = a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
				a.Update(dt);
				Engine.SendToEnabledScripts(a.gameObject, "OnAnimatorMove");
			}
		}

		internal static void ResetAll()
		{
			s_Animators.Clear();
		}

		public static int StringToHash(string name)
		{
			if (name == null)
				name = "";
			if (s_CrcTable == null)
			{
				uint[] table = new uint[256];
				for (uint i = 0; i < 256; i++)
				{
					uint c = i;
					for (int k = 0; k < 8; k++)
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[i] = c;
				}
				s_CrcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
				crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			int hash = (int)(crc ^ 0xFFFFFFFFu);
			lock (s_HashNames)
				s_HashNames[hash] = name;
			return hash;
		}

		static string HashToName(int hash)
		{
			string name;
			lock (s_HashNames)
				return s_HashNames.TryGetValue(hash, out name) ? name : null;
		}

		void EnsureInitialized()
		{
			if (m_Initialized)
				return;
			m_Initialized = true;
			m_Parameters.Clear();
			m_Layers.Clear();
			RuntimeAnimatorController def = m_Controller != null ? m_Controller.Definition : null;
			if (def != null)
			{
				foreach (AnimatorControllerParameter p in def.m_Parameters)
				{
					Parameter param = new Parameter();
					param.name = p.name;
					param.hash = StringToHash(p.name);
					param.type = p.type;
					param.defaultValue = p.type == AnimatorControllerParameterType.Float ? p.defaultFloat : (p.type == AnimatorControllerParameterType.Int ? p.defaultInt : (p.defaultBool ? 1f : 0f));
					param.value = param.defaultValue;
					m_Parameters.Add(param);
				}
				for (int i = 0; i < def.m_Layers.Count; i++)
				{
					RuntimeAnimatorController.LayerDef ld = def.m_Layers[i];
					Layer layer = new Layer();
					layer.name = ld.name;
					layer.weight = i == 0 ? 1f : ld.weight;
					if (ld.defaultState >= 0)
						layer.current = MakeState(def.m_States[ld.defaultState]);
					m_Layers.Add(layer);
				}
			}
			else
				m_Layers.Add(new Layer { name = "Base Layer", weight = 1f, entered = true });
		}

		State MakeState(RuntimeAnimatorController.StateDef sd)
		{
			State s = new State();
			s.name = sd.name;
			s.fullPathHash = sd.fullPathHash;
			s.shortNameHash = sd.shortNameHash;
			s.tagHash = sd.tagHash;
			s.clip = m_Controller.MapClip(sd.clip);
			s.length = s.clip != null && s.clip.length > 0f ? s.clip.length : 1f;
			s.speed = sd.speed;
			s.loop = sd.loop || (s.clip != null && s.clip.isLooping);
			return s;
		}

		bool HasDefinedStates
		{
			get { return m_Controller != null && m_Controller.Definition.m_States.Count > 0; }
		}

		Layer GetLayer(int index)
		{
			EnsureInitialized();
			if (index < 0)
				return null;
			while (m_Layers.Count <= index && !HasDefinedStates)
				m_Layers.Add(new Layer { name = "Layer " + m_Layers.Count, weight = 0f, entered = true });
			return index < m_Layers.Count ? m_Layers[index] : null;
		}

		State FindState(int hash, ref int layer)
		{
			EnsureInitialized();
			if (HasDefinedStates)
			{
				foreach (RuntimeAnimatorController.StateDef sd in m_Controller.Definition.m_States)
				{
					if ((layer < 0 || sd.layer == layer) && (sd.fullPathHash == hash || sd.shortNameHash == hash))
					{
						layer = sd.layer;
						return MakeState(sd);
					}
				}
				if (logWarnings)
					Debug.LogWarning("Animator.GotoState: State could not be found");
				return null;
			}
			string name = HashToName(hash);
			State s = new State();
			if (name == null)
			{
				if (layer < 0)
					layer = 0;
				s.name = "";
				s.fullPathHash = hash;
				s.shortNameHash = hash;
			}
			else
			{
				int dot = name.LastIndexOf('.');
				if (dot >= 0)
				{
					string prefix = name.Substring(0, name.IndexOf('.'));
					if (layer < 0)
					{
						layer = 0;
						for (int i = 0; i < m_Layers.Count; i++)
							if (m_Layers[i].name == prefix)
								layer = i;
					}
					s.name = name.Substring(dot + 1);
					s.fullPathHash = hash;
				}
				else
				{
					if (layer < 0)
						layer = 0;
					s.name = name;
					s.fullPathHash = StringToHash(GetLayer(layer).name + "." + name);
				}
				s.shortNameHash = StringToHash(s.name);
			}
			s.tagHash = StringToHash("");
			return s;
		}

		static bool SameState(State a, State b)
		{
			return a != null && b != null && a.fullPathHash == b.fullPathHash;
		}

		// StateMachineBehaviours reach the Animator as the controller would give them; stateName null binds to every state of the layer.
		public T AddBehaviour<T>(string stateName = null, int layer = 0) where T : StateMachineBehaviour
		{
			T behaviour = ScriptableObject.CreateInstance<T>();
			AddBehaviour(behaviour, stateName, layer);
			return behaviour;
		}

		public void AddBehaviour(StateMachineBehaviour behaviour, string stateName = null, int layer = 0)
		{
			if (behaviour == null)
				return;
			BehaviourBinding b = new BehaviourBinding();
			b.behaviour = behaviour;
			b.layer = layer;
			b.stateHash = stateName == null ? 0 : StringToHash(stateName);
			m_Behaviours.Add(b);
		}

		AnimatorStateInfo Info(State s)
		{
			if (s == null)
				return new AnimatorStateInfo(0, 0, StringToHash(""), 0f, 0f, 1f, 1f, false);
			return new AnimatorStateInfo(s.fullPathHash, s.shortNameHash, s.tagHash, s.normalizedTime, s.length, s.speed, 1f, s.loop);
		}

		enum Callback { Enter, Update, Exit }

		void Notify(Callback kind, State state, int layer)
		{
			if (state == null || m_Behaviours.Count == 0)
				return;
			AnimatorStateInfo info = Info(state);
			foreach (BehaviourBinding b in m_Behaviours.ToArray())
			{
				if (b.layer != layer || b.behaviour == null)
					continue;
				if (b.stateHash != 0 && b.stateHash != state.fullPathHash && b.stateHash != state.shortNameHash)
					continue;
				try
				{
					if (kind == Callback.Enter)
						b.behaviour.OnStateEnter(this, info, layer);
					else if (kind == Callback.Update)
						b.behaviour.OnStateUpdate(this, info, layer);
					else
						b.behaviour.OnStateExit(this, info, layer);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		void GoTo(int layerIndex, State target, float normalizedTime, float transitionDuration, DurationUnit unit, bool fixedTime)
		{
			Layer layer = GetLayer(layerIndex);
			if (layer == null || target == null)
				return;
			bool unspecified = float.IsNegativeInfinity(normalizedTime);
			if (unspecified && SameState(layer.current, target) && layer.next == null)
				return;
			if (unspecified)
				target.time = 0f;
			else
				target.time = fixedTime ? normalizedTime : normalizedTime * target.length;
			State oldNext = layer.next;
			layer.next = null;
			if (oldNext != null)
				Notify(Callback.Exit, oldNext, layerIndex);
			if (transitionDuration > 0f && layer.current != null)
			{
				layer.next = target;
				layer.transitionDuration = unit == DurationUnit.Normalized ? transitionDuration * layer.current.length : transitionDuration;
				layer.transitionElapsed = 0f;
				layer.transitionUnit = unit;
				Notify(Callback.Enter, target, layerIndex);
				return;
			}
			State old = layer.current;
			layer.current = target;
			layer.entered = true;
			if (old != null)
				Notify(Callback.Exit, old, layerIndex);
			Notify(Callback.Enter, target, layerIndex);
		}

		public void Play(string stateName) { Play(StringToHash(stateName), -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			State s = FindState(stateNameHash, ref layer);
			GoTo(layer, s, normalizedTime, 0f, DurationUnit.Normalized, false);
		}

		public void PlayInFixedTime(int stateNameHash, int layer, float fixedTime)
		{
			State s = FindState(stateNameHash, ref layer);
			GoTo(layer, s, fixedTime, 0f, DurationUnit.Fixed, true);
		}
		public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { CrossFade(stateHashName, normalizedTransitionDuration, layer, normalizedTimeOffset, 0f); }

		public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset, float normalizedTransitionTime)
		{
			State s = FindState(stateHashName, ref layer);
			GoTo(layer, s, normalizedTimeOffset, normalizedTransitionDuration, DurationUnit.Normalized, false);
			Layer l = GetLayer(layer);
			if (l != null && l.next != null)
				l.transitionElapsed = normalizedTransitionTime * l.transitionDuration;
		}
		public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration) { CrossFadeInFixedTime(stateHashName, fixedTransitionDuration, -1, 0f, 0f); }
		public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer, float fixedTimeOffset) { CrossFadeInFixedTime(stateHashName, fixedTransitionDuration, layer, fixedTimeOffset, 0f); }

		public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer, float fixedTimeOffset, float normalizedTransitionTime)
		{
			State s = FindState(stateHashName, ref layer);
			GoTo(layer, s, fixedTimeOffset, fixedTransitionDuration, DurationUnit.Fixed, true);
			Layer l = GetLayer(layer);
			if (l != null && l.next != null)
				l.transitionElapsed = normalizedTransitionTime * l.transitionDuration;
		}

		public void Update(float deltaTime)
		{
			EnsureInitialized();
			float step = deltaTime * speed;
			for (int i = 0; i < m_Layers.Count; i++)
			{
				Layer layer = m_Layers[i];
				if (!layer.entered)
				{
					layer.entered = true;
					Notify(Callback.Enter, layer.current, i);
				}
				State current = layer.current;
				if (current != null)
					Advance(current, step, i);
				if (current != null && layer.next == null && TakeTransition(i, current))
				{
					if (m_Destroyed)
						return;
					current = layer.current;
				}
				State next = layer.next;
				if (next != null)
				{
					Advance(next, step, i);
					layer.transitionElapsed += Math.Abs(step);
					if (layer.transitionElapsed >= layer.transitionDuration && layer.next == next)
					{
						layer.next = null;
						layer.current = next;
						Notify(Callback.Exit, current, i);
						current = next;
						next = null;
					}
				}
				if (layer.current == current && current != null)
					Notify(Callback.Update, current, i);
				if (next != null && layer.next == next)
					Notify(Callback.Update, next, i);
				if (m_Destroyed)
					return;
			}
		}

		bool TakeTransition(int layerIndex, State current)
		{
			if (m_Controller == null)
				return false;
			foreach (RuntimeAnimatorController.TransitionDef t in m_Controller.Definition.m_Transitions)
			{
				if (t.layer != layerIndex || (t.from == null ? current.name == t.to : current.name != t.from))
					continue;
				if (t.exitTime >= 0f && current.normalizedTime < t.exitTime)
					continue;
				Parameter p = t.condition == 0 ? null : FindParameter(t.condition);
				if (t.condition != 0 && (p == null || p.value == 0f))
					continue;
				if (p != null && p.type == AnimatorControllerParameterType.Trigger)
					p.value = 0f;
				int layer = layerIndex;
				GoTo(layerIndex, FindState(StringToHash(t.to), ref layer), 0f, t.duration, DurationUnit.Fixed, true);
				return true;
			}
			return false;
		}

		void Advance(State state, float step, int layerIndex)
		{
			float before = state.time;
			state.time += step * state.speed;
			if (!fireEvents || state.clip == null || step == 0f || gameObject == null)
				return;
			List<AnimationEvent> events = state.clip.EventList;
			if (events.Count == 0)
				return;
			float length = state.length;
			float from = Math.Min(before, state.time);
			float to = Math.Max(before, state.time);
			foreach (AnimationEvent e in events.ToArray())
			{
				bool fire;
				if (state.loop && length > 0f)
				{
					float loops = (float)Math.Floor((to - e.time) / length) - (float)Math.Floor((from - e.time) / length);
					fire = loops > 0f;
				}
				else
					fire = e.time > from && e.time <= to || (from == 0f && e.time == 0f && to > 0f);
				if (fire)
					FireEvent(e, state, layerIndex);
			}
		}

		void FireEvent(AnimationEvent e, State state, int layerIndex)
		{
			AnimationEvent evt = e.Copy();
			evt.animatorStateInfo = Info(state);
			evt.animatorClipInfo = new AnimatorClipInfo(state.clip, 1f);
			bool received = false;
			foreach (Component c in gameObject.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed)
					continue;
				MethodInfo method = FindEventMethod(c.GetType(), evt.functionName);
				if (method == null)
					continue;
				received = true;
				ParameterInfo[] ps = method.GetParameters();
				object arg = null;
				if (ps.Length == 1)
				{
					Type t = ps[0].ParameterType;
					if (t == typeof(AnimationEvent))
						arg = evt;
					else if (t == typeof(string))
						arg = evt.stringParameter;
					else if (t == typeof(float))
						arg = evt.floatParameter;
					else if (t == typeof(int))
						arg = evt.intParameter;
					else if (t.IsEnum)
						arg = Enum.ToObject(t, evt.intParameter);
					else if (t == typeof(bool))
						arg = evt.intParameter != 0;
					else
						arg = evt.objectReferenceParameter;
				}
				try
				{
					object result = method.Invoke(c, ps.Length == 0 ? null : new[] { arg });
					if (result is System.Collections.IEnumerator && ((MonoBehaviour)c).isActiveAndEnabled)
						((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)result);
				}
				catch (TargetInvocationException ex)
				{
					Debug.LogException(ex.InnerException);
				}
			}
			if (!received && evt.messageOptions == SendMessageOptions.RequireReceiver)
				Debug.LogError("AnimationEvent '" + evt.functionName + "' on animation '" + (state.clip != null ? state.clip.name : "") + "' has no receiver! Are you missing a component?");
		}

		static MethodInfo FindEventMethod(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
						return m;
				}
			}
			return null;
		}

		public void Rebind()
		{
			m_Initialized = false;
			EnsureInitialized();
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Layer l = GetLayer(layerIndex);
			return Info(l == null ? null : l.current);
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			Layer l = GetLayer(layerIndex);
			return Info(l == null ? null : l.next);
		}

		public bool IsInTransition(int layerIndex)
		{
			Layer l = GetLayer(layerIndex);
			return l != null && l.next != null;
		}

		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex)
		{
			Layer l = GetLayer(layerIndex);
			if (l == null || l.next == null)
				return new AnimatorTransitionInfo();
			float duration = l.transitionUnit == DurationUnit.Normalized && l.current != null && l.current.length > 0f ? l.transitionDuration / l.current.length : l.transitionDuration;
			return new AnimatorTransitionInfo(0, l.transitionDuration > 0f ? l.transitionElapsed / l.transitionDuration : 1f, duration, l.transitionUnit);
		}

		static AnimatorClipInfo[] ClipInfo(State s, float weight)
		{
			if (s == null || s.clip == null)
				return new AnimatorClipInfo[0];
			return new[] { new AnimatorClipInfo(s.clip, weight) };
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			Layer l = GetLayer(layerIndex);
			if (l == null)
				return new AnimatorClipInfo[0];
			float w = l.next == null || l.transitionDuration <= 0f ? 1f : 1f - l.transitionElapsed / l.transitionDuration;
			return ClipInfo(l.current, w);
		}

		public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex)
		{
			Layer l = GetLayer(layerIndex);
			if (l == null)
				return new AnimatorClipInfo[0];
			float w = l.transitionDuration <= 0f ? 1f : l.transitionElapsed / l.transitionDuration;
			return ClipInfo(l.next, w);
		}

		public int GetCurrentAnimatorClipInfoCount(int layerIndex)
		{
			return GetCurrentAnimatorClipInfo(layerIndex).Length;
		}

		public int GetNextAnimatorClipInfoCount(int layerIndex)
		{
			return GetNextAnimatorClipInfo(layerIndex).Length;
		}

		public int GetLayerIndex(string layerName)
		{
			EnsureInitialized();
			for (int i = 0; i < m_Layers.Count; i++)
				if (m_Layers[i].name == layerName)
					return i;
			return -1;
		}

		public float GetLayerWeight(int layerIndex)
		{
			Layer l = GetLayer(layerIndex);
			return l == null ? 0f : l.weight;
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			Layer l = GetLayer(layerIndex);
			if (l != null && layerIndex > 0)
				l.weight = weight;
		}

		Parameter FindParameter(int hash)
		{
			EnsureInitialized();
			foreach (Parameter p in m_Parameters)
				if (p.hash == hash)
					return p;
			return null;
		}

		Parameter GetOrAddParameter(int hash, AnimatorControllerParameterType type)
		{
			Parameter p = FindParameter(hash);
			if (p != null)
				return p;
			if (m_Controller != null && m_Controller.Definition.m_Parameters.Count > 0)
			{
				if (logWarnings)
					Debug.LogWarning("Parameter '" + (HashToName(hash) ?? hash.ToString()) + "' does not exist.");
				return null;
			}
			p = new Parameter();
			p.hash = hash;
			p.name = HashToName(hash) ?? hash.ToString();
			p.type = type;
			m_Parameters.Add(p);
			return p;
		}

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }

		public void SetFloat(int id, float value)
		{
			Parameter p = GetOrAddParameter(id, AnimatorControllerParameterType.Float);
			if (p != null)
				p.value = value;
		}

		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

		public float GetFloat(int id)
		{
			Parameter p = FindParameter(id);
			return p == null ? 0f : p.value;
		}

		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }

		public void SetInteger(int id, int value)
		{
			Parameter p = GetOrAddParameter(id, AnimatorControllerParameterType.Int);
			if (p != null)
				p.value = value;
		}

		public int GetInteger(int id)
		{
			Parameter p = FindParameter(id);
			return p == null ? 0 : (int)p.value;
		}

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }

		public void SetBool(int id, bool value)
		{
			Parameter p = GetOrAddParameter(id, AnimatorControllerParameterType.Bool);
			if (p != null)
				p.value = value ? 1f : 0f;
		}

		public bool GetBool(string name) { return GetBool(StringToHash(name)); }

		public bool GetBool(int id)
		{
			Parameter p = FindParameter(id);
			return p != null && p.value != 0f;
		}

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

		public void SetTrigger(int id)
		{
			Parameter p = GetOrAddParameter(id, AnimatorControllerParameterType.Trigger);
			if (p != null)
				p.value = 1f;
		}

		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }

		public void ResetTrigger(int id)
		{
			Parameter p = GetOrAddParameter(id, AnimatorControllerParameterType.Trigger);
			if (p != null)
				p.value = 0f;
		}

		public AnimatorControllerParameter[] parameters
		{
			get
			{
				EnsureInitialized();
				AnimatorControllerParameter[] result = new AnimatorControllerParameter[m_Parameters.Count];
				for (int i = 0; i < result.Length; i++)
					result[i] = ToPublic(m_Parameters[i]);
				return result;
			}
		}

		static AnimatorControllerParameter ToPublic(Parameter p)
		{
			AnimatorControllerParameter result = new AnimatorControllerParameter();
			result.name = p.name;
			result.type = p.type;
			result.defaultFloat = p.type == AnimatorControllerParameterType.Float ? p.defaultValue : 0f;
			result.defaultInt = p.type == AnimatorControllerParameterType.Int ? (int)p.defaultValue : 0;
			result.defaultBool = (p.type == AnimatorControllerParameterType.Bool || p.type == AnimatorControllerParameterType.Trigger) && p.defaultValue != 0f;
			return result;
		}
	}
}
