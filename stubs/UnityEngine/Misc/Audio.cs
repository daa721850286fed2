// Stand-in of the Unity engine: AudioSource, AudioClip, AudioListener and the audio mixer types, keeping play state and time without a sound device.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		int m_Samples;
		int m_Channels = 1;
		int m_Frequency = 44100;

		public float length
		{
			get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
		}

		public int samples
		{
			get { return m_Samples; }
		}

		public int channels
		{
			get { return m_Channels; }
		}

		public int frequency
		{
			get { return m_Frequency; }
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (channels <= 0 || frequency <= 0 || lengthSamples < 0)
				throw new ArgumentException("AudioClip.Create: length, channels and frequency must be positive");
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_Samples = lengthSamples;
			clip.m_Channels = channels;
			clip.m_Frequency = frequency;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		static readonly List<AudioSource> s_Sources = new List<AudioSource>();

		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] float m_Pitch = 1f;
		[NonSerialized] bool m_Playing;
		[NonSerialized] bool m_Paused;
		[NonSerialized] float m_Time;
		[NonSerialized] float m_Delay;
		[NonSerialized] readonly List<float> m_OneShots = new List<float>();

		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		internal override void Attach(GameObject go)
		{
			base.Attach(go);
			s_Sources.Add(this);
		}

		public AudioClip clip
		{
			get { return m_Clip; }
			set
			{
				if (m_Clip == value)
					return;
				m_Clip = value;
				m_Playing = false;
				m_Time = 0f;
			}
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return m_Pitch; }
			set { m_Pitch = Mathf.Clamp(value, -3f, 3f); }
		}

		public float time
		{
			get { return m_Time; }
			set { m_Time = m_Clip == null ? 0f : Mathf.Clamp(value, 0f, m_Clip.length); }
		}

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void Play(ulong delay)
		{
			PlayDelayed(m_Clip == null ? 0f : (float)delay / 44100f);
		}

		public void PlayDelayed(float delay)
		{
			if (m_Clip == null)
				return;
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			m_Playing = true;
			m_Paused = false;
			m_Time = 0f;
			m_Delay = Mathf.Max(0f, delay);
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_Time = 0f;
			m_OneShots.Clear();
		}

		public void Pause()
		{
			if (m_Playing)
				m_Paused = true;
		}

		void Advance(float dt)
		{
			for (int i = m_OneShots.Count - 1; i >= 0; i--)
			{
				m_OneShots[i] -= dt * Mathf.Abs(m_Pitch);
				if (m_OneShots[i] <= 0f)
					m_OneShots.RemoveAt(i);
			}
			if (!m_Playing || m_Paused || m_Clip == null)
				return;
			if (m_Delay > 0f)
			{
				m_Delay -= dt;
				if (m_Delay > 0f)
					return;
				dt = -m_Delay;
				m_Delay = 0f;
			}
			m_Time += dt * Mathf.Abs(m_Pitch);
			float length = m_Clip.length;
			if (m_Time < length)
				return;
			if (loop && length > 0f)
				m_Time %= length;
			else
			{
				m_Playing = false;
				m_Time = 0f;
			}
		}

		void OnEnable()
		{
			if (playOnAwake && m_Clip != null && !m_Playing)
				Play();
		}

		void OnDisable()
		{
			Stop();
		}

		internal override void OnDestroyInternal()
		{
			base.OnDestroyInternal();
			s_Sources.Remove(this);
		}

		internal static void UpdateAll()
		{
			if (AudioListener.pause)
				return;
			float dt = Time.deltaTime;
			foreach (AudioSource source in s_Sources.ToArray())
			{
				if (source.m_Destroyed)
				{
					s_Sources.Remove(source);
					continue;
				}
				if (source.isActiveAndEnabled)
					source.Advance(dt);
			}
		}

		internal static void ResetAll()
		{
			s_Sources.Clear();
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;

		public static bool pause { get; set; }

		internal static void ResetAll()
		{
			volume = 1f;
			pause = false;
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly List<AudioMixerSnapshot> m_Snapshots = new List<AudioMixerSnapshot>();
		readonly List<AudioMixerGroup> m_Groups = new List<AudioMixerGroup>();

		public AudioMixerSnapshot activeSnapshot { get; internal set; }

		public float lastTransitionTime { get; internal set; }

		internal void Add(AudioMixerSnapshot snapshot)
		{
			m_Snapshots.Add(snapshot);
		}

		internal void Add(AudioMixerGroup group)
		{
			m_Groups.Add(group);
		}
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixerGroup()
		{
		}
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer { get; internal set; }

		public AudioMixerSnapshot() : this(new AudioMixer(), "Snapshot")
		{
		}

		public AudioMixerSnapshot(AudioMixer mixer, string name)
		{
			this.name = name;
			audioMixer = mixer;
			if (mixer != null)
				mixer.Add(this);
		}

		public void TransitionTo(float timeToReach)
		{
			if (audioMixer == null)
				return;
			audioMixer.activeSnapshot = this;
			audioMixer.lastTransitionTime = timeToReach;
		}
	}
}
