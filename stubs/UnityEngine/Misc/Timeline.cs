// Stand-in of Unity's Timeline package: TimelineAsset, tracks and clips, and the playable that drives clip weights and times.
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
	[Flags]
	public enum ClipCaps { None = 0, Looping = 1, Extrapolation = 2, ClipIn = 4, SpeedMultiplier = 8, Blending = 16, AutoScale = 32, All = Looping | Extrapolation | ClipIn | SpeedMultiplier | Blending }

	[Flags]
	public enum TrackBindingFlags { None = 0, AllowCreateComponent = 1, All = AllowCreateComponent }

	public interface ITimelineClipAsset
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class TrackColorAttribute : Attribute
	{
		readonly Color m_Color;

		public TrackColorAttribute(float r, float g, float b)
		{
			m_Color = new Color(r, g, b);
		}

		public Color color
		{
			get { return m_Color; }
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class TrackClipTypeAttribute : Attribute
	{
		public readonly Type inspectedType;
		public readonly bool allowAutoCreate;

		public TrackClipTypeAttribute(Type clipClass)
		{
			inspectedType = clipClass;
			allowAutoCreate = true;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class TrackBindingTypeAttribute : Attribute
	{
		public readonly Type type;
		public readonly TrackBindingFlags flags;

		public TrackBindingTypeAttribute(Type type)
		{
			this.type = type;
			flags = TrackBindingFlags.All;
		}
	}

	[Serializable]
	public class TimelineClip
	{
		public const float kDefaultClipDurationInSeconds = 5f;

		[SerializeField] Object m_Asset;
		[SerializeField] double m_Start;
		[SerializeField] double m_Duration = kDefaultClipDurationInSeconds;
		[SerializeField] double m_ClipIn;
		[SerializeField] double m_TimeScale = 1.0;
		[SerializeField] double m_EaseInDuration;
		[SerializeField] double m_EaseOutDuration;
		[SerializeField] string m_DisplayName;
		[NonSerialized] internal TrackAsset m_ParentTrack;

		public Object asset
		{
			get { return m_Asset; }
			set { m_Asset = value; }
		}

		public double start
		{
			get { return m_Start; }
			set { m_Start = Math.Max(0.0, value); }
		}

		public double duration
		{
			get { return m_Duration; }
			set { m_Duration = Math.Max(0.0, value); }
		}

		public double end
		{
			get { return m_Start + m_Duration; }
		}

		public double timeScale
		{
			get { return m_TimeScale; }
			set { m_TimeScale = value > 0.0 ? value : 1.0; }
		}

		public bool IsActiveAt(double time)
		{
			return time >= m_Start && time < end;
		}

		public float EvaluateMixWeight(double time)
		{
			if (!IsActiveAt(time))
				return 0f;
			double weight = 1.0;
			if (m_EaseInDuration > 0.0)
				weight = Math.Min(weight, (time - m_Start) / m_EaseInDuration);
			if (m_EaseOutDuration > 0.0)
				weight = Math.Min(weight, (end - time) / m_EaseOutDuration);
			return (float)Math.Max(0.0, Math.Min(1.0, weight));
		}

		public double ToLocalTime(double time)
		{
			return (time - m_Start) * m_TimeScale + m_ClipIn;
		}
	}

	public abstract class TrackAsset : PlayableAsset
	{
		[SerializeField] List<TimelineClip> m_Clips = new List<TimelineClip>();
		[SerializeField] List<TrackAsset> m_Children = new List<TrackAsset>();
		[SerializeField] bool m_Muted;
		[SerializeField] PlayableAsset m_Parent;

		public bool muted
		{
			get { return m_Muted; }
			set { m_Muted = value; }
		}

		public PlayableAsset parent
		{
			get { return m_Parent; }
			internal set { m_Parent = value; }
		}

		public double start
		{
			get
			{
				double s = double.MaxValue;
				foreach (TimelineClip clip in m_Clips)
					s = Math.Min(s, clip.start);
				return m_Clips.Count == 0 ? 0.0 : s;
			}
		}

		public double end
		{
			get
			{
				double e = 0.0;
				foreach (TimelineClip clip in m_Clips)
					e = Math.Max(e, clip.end);
				foreach (TrackAsset child in m_Children)
					e = Math.Max(e, child.end);
				return e;
			}
		}

		public override double duration
		{
			get { return end - start; }
		}

		public IEnumerable<TimelineClip> GetClips()
		{
			foreach (TimelineClip clip in m_Clips)
				clip.m_ParentTrack = this;
			return m_Clips.ToArray();
		}

		internal List<TrackAsset> children
		{
			get { return m_Children; }
		}

		public TimelineClip CreateClip<T>() where T : ScriptableObject, IPlayableAsset
		{
			return CreateClip(typeof(T));
		}

		TimelineClip CreateClip(Type assetType)
		{
			ScriptableObject asset = ScriptableObject.CreateInstance(assetType);
			asset.name = assetType.Name;
			TimelineClip clip = new TimelineClip { asset = asset, m_ParentTrack = this };
			clip.start = end;
			IPlayableAsset playableAsset = asset as IPlayableAsset;
			double assetDuration = playableAsset == null ? 0.0 : playableAsset.duration;
			if (assetDuration > 0.0 && !double.IsInfinity(assetDuration))
				clip.duration = assetDuration;
			m_Clips.Add(clip);
			return clip;
		}

		public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
		{
			return Playable.Create(graph, inputCount);
		}

		public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
		{
			return Playable.Null;
		}

		internal Playable CompileTrack(PlayableGraph graph, GameObject go, List<TimelineClip> clips, List<Playable> clipPlayables)
		{
			foreach (TimelineClip clip in GetClips())
			{
				IPlayableAsset playableAsset = clip.asset as IPlayableAsset;
				if (playableAsset == null)
					continue;
				Playable playable = playableAsset.CreatePlayable(graph, go);
				if (!playable.IsValid())
					continue;
				playable.GetHandle().m_Node.externalTime = true;
				playable.GetHandle().m_Node.playState = PlayState.Paused;
				playable.SetDuration(clip.duration * clip.timeScale);
				clips.Add(clip);
				clipPlayables.Add(playable);
			}
			Playable mixer = CreateTrackMixer(graph, go, clips.Count);
			if (!mixer.IsValid())
				mixer = Playable.Create(graph, clips.Count);
			mixer.GetHandle().m_Node.externalTime = true;
			for (int i = 0; i < clipPlayables.Count; i++)
				graph.Connect(clipPlayables[i], 0, mixer, i);
			return mixer;
		}
	}

	public class TimelineAsset : PlayableAsset, ITimelineClipAsset
	{
		public enum DurationMode { BasedOnClips = 0, FixedLength = 1 }

		[SerializeField] List<TrackAsset> m_Tracks = new List<TrackAsset>();
		[SerializeField] DurationMode m_DurationMode;
		[SerializeField] double m_FixedDuration;

		public override double duration
		{
			get
			{
				if (m_DurationMode == DurationMode.FixedLength)
					return m_FixedDuration;
				double e = 0.0;
				foreach (TrackAsset track in GetOutputTracks())
					e = Math.Max(e, track.end);
				return e;
			}
		}

		public IEnumerable<TrackAsset> GetOutputTracks()
		{
			List<TrackAsset> result = new List<TrackAsset>();
			foreach (TrackAsset track in m_Tracks)
				Collect(track, result);
			return result;
		}

		static void Collect(TrackAsset track, List<TrackAsset> result)
		{
			if (track == null)
				return;
			result.Add(track);
			foreach (TrackAsset child in track.children)
				Collect(child, result);
		}

		public T CreateTrack<T>(string name) where T : TrackAsset, new()
		{
			return (T)CreateTrack(typeof(T), null, name);
		}

		public TrackAsset CreateTrack(Type type, TrackAsset parent, string name)
		{
			TrackAsset track = (TrackAsset)ScriptableObject.CreateInstance(type);
			track.name = name ?? type.Name;
			if (parent != null)
			{
				track.parent = parent;
				parent.children.Add(track);
			}
			else
			{
				track.parent = this;
				m_Tracks.Add(track);
			}
			return track;
		}

		public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
		{
			ScriptPlayable<TimelinePlayable> root = ScriptPlayable<TimelinePlayable>.Create(graph);
			root.GetHandle().m_Node.externalTime = true;
			TimelinePlayable behaviour = root.GetBehaviour();
			foreach (TrackAsset track in GetOutputTracks())
			{
				TimelinePlayable.Entry entry = new TimelinePlayable.Entry { track = track };
				if (!track.muted)
					entry.mixer = track.CompileTrack(graph, go, entry.clips, entry.playables);
				else
					entry.mixer = Playable.Create(graph);
				root.AddInput(entry.mixer, 0, 1f);
				behaviour.entries.Add(entry);
			}
			root.SetDuration(duration);
			return root;
		}
	}

	public class TimelinePlayable : PlayableBehaviour
	{
		internal class Entry
		{
			internal TrackAsset track;
			internal Playable mixer;
			internal readonly List<TimelineClip> clips = new List<TimelineClip>();
			internal readonly List<Playable> playables = new List<Playable>();
		}

		internal readonly List<Entry> entries = new List<Entry>();

		public override void PrepareFrame(Playable playable, FrameData info)
		{
			double time = playable.GetTime();
			PlayableNode root = playable.GetHandle().m_Node;
			foreach (Entry entry in entries)
			{
				if (!entry.mixer.IsValid())
					continue;
				entry.mixer.SetTime(time);
				for (int i = 0; i < entry.clips.Count; i++)
				{
					TimelineClip clip = entry.clips[i];
					Playable clipPlayable = entry.playables[i];
					if (!clipPlayable.IsValid())
						continue;
					PlayableNode node = clipPlayable.GetHandle().m_Node;
					float weight = clip.EvaluateMixWeight(time);
					entry.mixer.SetInputWeight(i, weight);
					if (weight > 0f)
					{
						double local = clip.ToLocalTime(time);
						node.previousTime = node.time;
						node.time = local;
						if (node.playState != PlayState.Playing)
							root.graph.SetPlayState(node, PlayState.Playing, info);
					}
					else if (node.playState == PlayState.Playing)
						root.graph.SetPlayState(node, PlayState.Paused, info);
				}
			}
		}
	}
}
