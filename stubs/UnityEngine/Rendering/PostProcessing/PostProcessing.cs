// Stand-in of Unity's Post Processing Stack v2: volumes, profiles, effect settings and their parameters, kept as values.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
	public abstract class ParameterOverride
	{
		public bool overrideState;
	}

	[Serializable]
	public class ParameterOverride<T> : ParameterOverride
	{
		public T value;

		public ParameterOverride() : this(default(T), false)
		{
		}

		public ParameterOverride(T value, bool overrideState)
		{
			this.value = value;
			this.overrideState = overrideState;
		}

		public void Override(T x)
		{
			overrideState = true;
			value = x;
		}
	}

	[Serializable]
	public sealed class BoolParameter : ParameterOverride<bool>
	{
	}

	[Serializable]
	public class PostProcessEffectSettings : ScriptableObject
	{
		public bool active = true;
		public BoolParameter enabled = new BoolParameter { value = false, overrideState = true };

		internal IEnumerable<ParameterOverride> Parameters()
		{
			foreach (System.Reflection.FieldInfo f in GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
			{
				ParameterOverride p = f.GetValue(this) as ParameterOverride;
				if (p != null)
					yield return p;
			}
		}
	}

	public sealed class PostProcessProfile : ScriptableObject
	{
		public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
	}

	public sealed class PostProcessVolume : MonoBehaviour
	{
		public PostProcessProfile sharedProfile;

		PostProcessProfile m_InternalProfile;

		public PostProcessProfile profile
		{
			get
			{
				if (m_InternalProfile == null)
				{
					m_InternalProfile = ScriptableObject.CreateInstance<PostProcessProfile>();
					if (sharedProfile != null)
					{
						foreach (PostProcessEffectSettings item in sharedProfile.settings)
						{
							if (item != null)
								m_InternalProfile.settings.Add(Instantiate(item));
						}
					}
				}
				return m_InternalProfile;
			}
			set
			{
				m_InternalProfile = value;
			}
		}
	}
}
