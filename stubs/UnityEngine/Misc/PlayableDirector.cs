// Stand-in of the Unity engine: PlayableDirector, which builds a playable asset's graph and plays it over the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine.Timeline;

namespace UnityEngine.Playables
{
	public class PlayableDirector : Behaviour
	{
		static readonly List<PlayableDirector> s_Directors = new List<PlayableDirector>();

		[SerializeField] PlayableAsset m_PlayableAsset;
		[SerializeField] DirectorWrapMode m_WrapMode = DirectorWrapMode.None;
		[SerializeField] DirectorUpdateMode m_UpdateMode = DirectorUpdateMode.GameTime;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] double m_InitialTime;
		[SerializeField] List<Object> m_BindingKeys = new List<Object>();
		[SerializeField] List<Object> m_BindingValues = new List<Object>();
		[NonSerialized] PlayableGraph m_Graph;
		[NonSerialized] Playable m_Root;
		[NonSerialized] double m_Time;
		[NonSerialized] PlayState m_State = PlayState.Paused;
		[NonSerialized] bool m_PlayOnAwakePending;

		[field: NonSerialized] public event Action<PlayableDirector> played;
		[field: NonSerialized] public event Action<PlayableDirector> paused;
		[field: NonSerialized] public event Action<PlayableDirector> stopped;

		internal override void Attach(GameObject go)
		{
			base.Attach(go);
			s_Directors.Add(this);
		}

		public PlayableAsset playableAsset
		{
			get { return m_PlayableAsset; }
			set
			{
				if (m_PlayableAsset == value)
					return;
				if (m_Graph.IsValid())
					Stop();
				m_PlayableAsset = value;
			}
		}

		public Object playable
		{
			get { return m_PlayableAsset; }
		}

		public PlayState state
		{
			get { return m_State; }
		}

		public DirectorWrapMode extrapolationMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; }
		}

		public bool playOnAwake
		{
			get { return m_PlayOnAwake; }
			set { m_PlayOnAwake = value; }
		}

		public double time
		{
			get { return m_Time; }
			set { m_Time = value; }
		}

		public double duration
		{
			get
			{
				if (m_PlayableAsset == null)
					return 0.0;
				double d = m_PlayableAsset.duration;
				return double.IsInfinity(d) ? double.MaxValue : d;
			}
		}

		public void SetGenericBinding(Object key, Object value)
		{
			int index = m_BindingKeys.IndexOf(key);
			if (index >= 0)
				m_BindingValues[index] = value;
			else
			{
				m_BindingKeys.Add(key);
				m_BindingValues.Add(value);
			}
			if (m_Graph.IsValid())
			{
				for (int i = 0; i < m_Graph.GetOutputCount(); i++)
				{
					PlayableOutput output = m_Graph.GetOutput(i);
					if (output.GetReferenceObject() == key)
						output.SetUserData(value);
				}
			}
		}

		public Object GetGenericBinding(Object key)
		{
			int index = m_BindingKeys.IndexOf(key);
			return index >= 0 ? m_BindingValues[index] : null;
		}

		void BuildGraph()
		{
			if (m_PlayableAsset == null)
				return;
			m_Graph = PlayableGraph.Create(name);
			m_Graph.SetTimeUpdateMode(m_UpdateMode);
			m_Root = m_PlayableAsset.CreatePlayable(m_Graph, gameObject);
			if (!m_Root.IsValid())
				return;
			m_Root.GetHandle().m_Node.externalTime = true;
			TimelineAsset timeline = m_PlayableAsset as TimelineAsset;
			if (timeline != null)
			{
				int port = 0;
				foreach (TrackAsset track in timeline.GetOutputTracks())
				{
					ScriptPlayableOutput output = ScriptPlayableOutput.Create(m_Graph, track.name);
					output.SetSourcePlayable(m_Root, port++);
					output.SetReferenceObject(track);
					output.SetUserData(GetGenericBinding(track));
				}
			}
			else
			{
				ScriptPlayableOutput output = ScriptPlayableOutput.Create(m_Graph, m_PlayableAsset.name);
				output.SetSourcePlayable(m_Root);
				output.SetReferenceObject(m_PlayableAsset);
				output.SetUserData(GetGenericBinding(m_PlayableAsset));
			}
		}

		void DestroyGraph()
		{
			if (m_Graph.IsValid())
				m_Graph.Destroy();
			m_Graph = default(PlayableGraph);
			m_Root = Playable.Null;
		}

		public void Play()
		{
			m_PlayOnAwakePending = false;
			if (m_PlayableAsset == null)
				return;
			if (!m_Graph.IsValid())
				BuildGraph();
			if (m_State == PlayState.Playing)
				return;
			m_State = PlayState.Playing;
			if (m_Graph.IsValid())
				m_Graph.Play();
			if (played != null)
				played(this);
		}

		public void Play(PlayableAsset asset)
		{
			playableAsset = asset;
			Play();
		}

		public void Play(PlayableAsset asset, DirectorWrapMode mode)
		{
			extrapolationMode = mode;
			Play(asset);
		}

		public void Pause()
		{
			if (m_State != PlayState.Playing)
				return;
			m_State = PlayState.Paused;
			if (m_Graph.IsValid())
				m_Graph.Pause();
			if (paused != null)
				paused(this);
		}

		public void Stop()
		{
			m_PlayOnAwakePending = false;
			bool hadGraph = m_Graph.IsValid();
			DestroyGraph();
			m_State = PlayState.Paused;
			m_Time = m_InitialTime;
			if (hadGraph && stopped != null)
				stopped(this);
		}

		void EvaluateAt(float deltaTime, bool playback)
		{
			if (!m_Graph.IsValid() || !m_Root.IsValid())
				return;
			m_Root.SetTime(m_Time);
			if (playback)
				m_Graph.Tick(deltaTime);
			else
				m_Graph.Evaluate(deltaTime);
		}

		void Advance()
		{
			if (m_PlayOnAwakePending)
			{
				m_PlayOnAwakePending = false;
				if (m_PlayOnAwake && m_State != PlayState.Playing && m_PlayableAsset != null)
					Play();
			}
			if (m_State != PlayState.Playing || !m_Graph.IsValid() || m_UpdateMode == DirectorUpdateMode.Manual)
				return;
			float dt = m_UpdateMode == DirectorUpdateMode.GameTime ? Time.deltaTime : Time.unscaledDeltaTime;
			double end = duration;
			double next = m_Time + dt;
			if (next >= end)
			{
				if (m_WrapMode == DirectorWrapMode.Loop && end > 0.0)
					next = next % end;
				else if (m_WrapMode == DirectorWrapMode.Hold)
					next = end;
				else
				{
					m_Time = end;
					EvaluateAt(dt, true);
					Stop();
					return;
				}
			}
			m_Time = next;
			EvaluateAt(dt, true);
		}

		void OnEnable()
		{
			if (m_PlayOnAwake)
				m_PlayOnAwakePending = true;
		}

		void OnDisable()
		{
			m_PlayOnAwakePending = false;
			if (m_Graph.IsValid())
				Stop();
		}

		internal override void OnDestroyInternal()
		{
			base.OnDestroyInternal();
			DestroyGraph();
			s_Directors.Remove(this);
		}

		internal static void UpdateAll()
		{
			foreach (PlayableDirector director in s_Directors.ToArray())
			{
				if (director.m_Destroyed)
				{
					s_Directors.Remove(director);
					continue;
				}
				if (director.isActiveAndEnabled)
					director.Advance();
			}
		}

		internal static void ResetAll()
		{
			s_Directors.Clear();
		}
	}
}
