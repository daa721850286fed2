// Stand-in of the Unity engine: Motion, AnimationClip, AnimationEvent, Avatar, RuntimeAnimatorController and AnimatorOverrideController.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	public class Motion : Object
	{
		public bool isLooping { get { return IsLooping; } }

		internal virtual bool IsLooping { get { return false; } }
	}

	public sealed class AnimationEvent
	{
		public AnimationEvent()
		{
			functionName = "";
			stringParameter = "";
			messageOptions = SendMessageOptions.RequireReceiver;
		}

		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		public string functionName { get; set; }
		public float time { get; set; }
		public SendMessageOptions messageOptions { get; set; }
		public AnimatorStateInfo animatorStateInfo { get; internal set; }
		public AnimatorClipInfo animatorClipInfo { get; internal set; }

		internal AnimationEvent Copy()
		{
			return (AnimationEvent)MemberwiseClone();
		}
	}

	public sealed class AnimationClip : Motion
	{
		struct CurveBinding
		{
			public string path;
			public Type type;
			public string property;
			public AnimationCurve curve;
		}

		List<CurveBinding> m_Curves = new List<CurveBinding>();
		List<AnimationEvent> m_Events = new List<AnimationEvent>();
		float m_Length;

		public AnimationClip()
		{
		}
		public WrapMode wrapMode { get; set; }
		public bool empty { get { return m_Curves.Count == 0; } }

		internal override bool IsLooping { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }

		public float length
		{
			get
			{
				float result = m_Length;
				foreach (CurveBinding b in m_Curves)
				{
					if (b.curve != null && b.curve.length > 0)
						result = Math.Max(result, b.curve[b.curve.length - 1].time);
				}
				return result;
			}
		}

		public AnimationEvent[] events
		{
			get
			{
				AnimationEvent[] result = new AnimationEvent[m_Events.Count];
				for (int i = 0; i < result.Length; i++)
					result[i] = m_Events[i].Copy();
				return result;
			}
			set
			{
				m_Events.Clear();
				if (value != null)
					foreach (AnimationEvent e in value)
						if (e != null)
							m_Events.Add(e.Copy());
				m_Events.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		internal List<AnimationEvent> EventList { get { return m_Events; } }

		public void AddEvent(AnimationEvent evt)
		{
			if (evt == null)
				throw new ArgumentNullException("evt");
			m_Events.Add(evt.Copy());
			m_Events.Sort((a, b) => a.time.CompareTo(b.time));
		}

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			m_Curves.RemoveAll(b => b.path == relativePath && b.type == type && b.property == propertyName);
			if (curve == null)
				return;
			CurveBinding binding = new CurveBinding();
			binding.path = relativePath ?? "";
			binding.type = type;
			binding.property = propertyName;
			binding.curve = curve;
			m_Curves.Add(binding);
		}
	}

	public class Avatar : Object
	{
	}

	public sealed class AnimatorControllerParameter
	{
		public string name { get; set; } = "";
		public AnimatorControllerParameterType type { get; set; } = AnimatorControllerParameterType.Float;
		public float defaultFloat { get; set; }
		public int defaultInt { get; set; }
		public bool defaultBool { get; set; }

		public override bool Equals(object o)
		{
			AnimatorControllerParameter other = o as AnimatorControllerParameter;
			return other != null && name == other.name && type == other.type && defaultFloat == other.defaultFloat && defaultInt == other.defaultInt && defaultBool == other.defaultBool;
		}

		public override int GetHashCode()
		{
			return name.GetHashCode();
		}
	}

	// What an animator controller asset holds: layers, parameters with defaults, states with their clips.
	public class RuntimeAnimatorController : Object
	{
		internal class StateDef
		{
			public int layer;
			public string name;
			public int shortNameHash;
			public int fullPathHash;
			public int tagHash;
			public AnimationClip clip;
			public float speed = 1f;
			public bool loop;

			public float length { get { return clip != null && clip.length > 0f ? clip.length : 1f; } }
		}

		internal class LayerDef
		{
			public string name;
			public float weight;
			public int defaultState = -1;
		}

		internal List<LayerDef> m_Layers = new List<LayerDef>();
		internal List<AnimatorControllerParameter> m_Parameters = new List<AnimatorControllerParameter>();
		internal List<StateDef> m_States = new List<StateDef>();
		internal List<AnimationClip> m_Clips = new List<AnimationClip>();
		internal List<TransitionDef> m_Transitions = new List<TransitionDef>();

		internal class TransitionDef
		{
			public int layer;
			public string from;
			public string to;
			public int condition;
			public float exitTime;
			public float duration;
		}

		public RuntimeAnimatorController()
		{
			m_Layers.Add(new LayerDef { name = "Base Layer", weight = 1f });
		}

		public virtual AnimationClip[] animationClips
		{
			get { return m_Clips.ToArray(); }
		}

		public int AddLayer(string layerName, float defaultWeight = 0f)
		{
			m_Layers.Add(new LayerDef { name = layerName, weight = defaultWeight });
			return m_Layers.Count - 1;
		}

		public void AddParameter(string parameterName, AnimatorControllerParameterType type, float defaultValue = 0f)
		{
			AnimatorControllerParameter p = new AnimatorControllerParameter();
			p.name = parameterName;
			p.type = type;
			p.defaultFloat = defaultValue;
			p.defaultInt = (int)defaultValue;
			p.defaultBool = type == AnimatorControllerParameterType.Bool && defaultValue != 0f;
			m_Parameters.RemoveAll(x => x.name == parameterName);
			m_Parameters.Add(p);
		}

		public void AddState(string stateName, AnimationClip clip = null, int layer = 0, string tag = "", float speed = 1f, bool loop = false)
		{
			StateDef s = new StateDef();
			s.layer = layer;
			s.name = stateName;
			s.shortNameHash = Animator.StringToHash(stateName);
			s.fullPathHash = Animator.StringToHash(m_Layers[layer].name + "." + stateName);
			s.tagHash = Animator.StringToHash(tag ?? "");
			s.clip = clip;
			s.speed = speed;
			s.loop = loop || (clip != null && clip.isLooping);
			m_States.Add(s);
			if (m_Layers[layer].defaultState < 0)
				m_Layers[layer].defaultState = m_States.Count - 1;
			if (clip != null && !m_Clips.Contains(clip))
				m_Clips.Add(clip);
		}

		public void SetDefaultState(string stateName, int layer = 0)
		{
			for (int i = 0; i < m_States.Count; i++)
				if (m_States[i].layer == layer && m_States[i].name == stateName)
					m_Layers[layer].defaultState = i;
		}

		// A transition of the controller's graph: from a state (null: any state) when a trigger or bool parameter is set
		// (null: no condition) and, with exitTime >= 0, once the state's normalised time reaches it; duration in seconds.
		public void AddTransition(string fromState, string toState, string condition = null, float exitTime = -1f, float duration = 0f, int layer = 0)
		{
			TransitionDef t = new TransitionDef();
			t.layer = layer;
			t.from = fromState;
			t.to = toState;
			t.condition = condition == null ? 0 : Animator.StringToHash(condition);
			t.exitTime = exitTime;
			t.duration = duration;
			m_Transitions.Add(t);
		}

		internal virtual AnimationClip MapClip(AnimationClip clip)
		{
			return clip;
		}

		internal virtual RuntimeAnimatorController Definition
		{
			get { return this; }
		}
	}
}
