// Stand-in of the Unity engine: MovieTexture, a video that plays for its duration on the engine's clock, drawing nothing.
namespace UnityEngine
{
	public sealed class MovieTexture : Texture
	{
		float m_Duration;
		float m_Played;
		float m_StartedAt;
		bool m_Playing;

		MovieTexture()
		{
		}

		public MovieTexture(float duration)
		{
			m_Duration = duration;
		}

		public float duration { get { return m_Duration; } }
		public bool loop { get; set; }

		float Elapsed
		{
			get { return m_Played + (m_Playing ? Time.unscaledTime - m_StartedAt : 0f); }
		}

		public bool isPlaying
		{
			get
			{
				if (m_Playing && !loop && Elapsed >= m_Duration)
				{
					m_Playing = false;
					m_Played = 0f;
				}
				return m_Playing;
			}
		}

		public void Play()
		{
			if (isPlaying)
				return;
			m_Playing = true;
			m_StartedAt = Time.unscaledTime;
		}

		public void Pause()
		{
			if (!isPlaying)
				return;
			m_Played = Elapsed;
			m_Playing = false;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Played = 0f;
		}
	}
}
