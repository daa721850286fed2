// Stand-in of Unity's Post Processing Stack v2: volumes, profiles, effect settings and their parameters, kept as values.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
	public enum KernelSize { Small = 0, Medium = 1, Large = 2, VeryLarge = 3 }

	public enum AmbientOcclusionMode { ScalableAmbientObscurance = 0, MultiScaleVolumetricObscurance = 1 }

	public enum GradingMode { LowDefinitionRange = 0, HighDefinitionRange = 1, External = 2 }

	public enum Tonemapper { None = 0, Neutral = 1, ACES = 2, Custom = 3 }

	public enum VignetteMode { Classic = 0, Masked = 1 }

	public abstract class ParameterOverride
	{
		public bool overrideState;

		internal abstract void Interp(ParameterOverride from, ParameterOverride to, float t);
		internal abstract void SetValue(ParameterOverride parameter);
	}

	[Serializable]
	public class ParameterOverride<T> : ParameterOverride
	{
		public T value;

		public ParameterOverride() : this(default(T), false)
		{
		}

		public ParameterOverride(T value) : this(value, false)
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

		public virtual void Interp(T from, T to, float t)
		{
			value = t > 0f ? to : from;
		}

		internal override void Interp(ParameterOverride from, ParameterOverride to, float t)
		{
			Interp(((ParameterOverride<T>)from).value, ((ParameterOverride<T>)to).value, t);
		}

		internal override void SetValue(ParameterOverride parameter)
		{
			value = ((ParameterOverride<T>)parameter).value;
		}

		public static implicit operator T(ParameterOverride<T> prop)
		{
			return prop.value;
		}
	}

	[Serializable]
	public sealed class FloatParameter : ParameterOverride<float>
	{
		public override void Interp(float from, float to, float t) { value = from + (to - from) * t; }
	}

	[Serializable]
	public sealed class IntParameter : ParameterOverride<int>
	{
		public override void Interp(int from, int to, float t) { value = (int)(from + (to - from) * t); }
	}

	[Serializable]
	public sealed class BoolParameter : ParameterOverride<bool>
	{
	}

	[Serializable]
	public sealed class ColorParameter : ParameterOverride<Color>
	{
		public override void Interp(Color from, Color to, float t) { value = Color.LerpUnclamped(from, to, t); }
	}

	[Serializable]
	public sealed class Vector2Parameter : ParameterOverride<Vector2>
	{
		public override void Interp(Vector2 from, Vector2 to, float t) { value = from + (to - from) * t; }
	}

	[Serializable]
	public sealed class Vector3Parameter : ParameterOverride<Vector3>
	{
		public override void Interp(Vector3 from, Vector3 to, float t) { value = from + (to - from) * t; }
	}

	[Serializable]
	public sealed class Vector4Parameter : ParameterOverride<Vector4>
	{
		public override void Interp(Vector4 from, Vector4 to, float t) { value = from + (to - from) * t; }
	}

	[Serializable]
	public sealed class TextureParameter : ParameterOverride<Texture>
	{
	}

	[Serializable]
	public sealed class SplineParameter : ParameterOverride<AnimationCurve>
	{
	}

	[Serializable]
	public sealed class KernelSizeParameter : ParameterOverride<KernelSize>
	{
	}

	[Serializable]
	public sealed class GradingModeParameter : ParameterOverride<GradingMode>
	{
	}

	[Serializable]
	public sealed class TonemapperParameter : ParameterOverride<Tonemapper>
	{
	}

	[Serializable]
	public sealed class VignetteModeParameter : ParameterOverride<VignetteMode>
	{
	}

	[Serializable]
	public sealed class AmbientOcclusionModeParameter : ParameterOverride<AmbientOcclusionMode>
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

		public void SetAllOverridesTo(bool state, bool excludeEnabled = true)
		{
			foreach (ParameterOverride p in Parameters())
			{
				if (excludeEnabled && p == enabled)
					continue;
				p.overrideState = state;
			}
		}

		public virtual bool IsEnabledAndSupported(PostProcessRenderContext context)
		{
			return enabled.value;
		}
	}

	public sealed class PostProcessRenderContext
	{
		public Camera camera { get; set; }
	}

	public sealed class PostProcessProfile : ScriptableObject
	{
		public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
		public bool isDirty = true;

		public T AddSettings<T>() where T : PostProcessEffectSettings
		{
			return (T)AddSettings(typeof(T));
		}

		public PostProcessEffectSettings AddSettings(Type type)
		{
			if (HasSettings(type))
				throw new InvalidOperationException("Effect already exists in the stack");
			PostProcessEffectSettings effect = (PostProcessEffectSettings)CreateInstance(type);
			effect.name = type.Name;
			effect.enabled.value = true;
			settings.Add(effect);
			isDirty = true;
			return effect;
		}

		public PostProcessEffectSettings AddSettings(PostProcessEffectSettings effect)
		{
			if (HasSettings(effect.GetType()))
				throw new InvalidOperationException("Effect already exists in the stack");
			settings.Add(effect);
			isDirty = true;
			return effect;
		}

		public void RemoveSettings<T>() where T : PostProcessEffectSettings
		{
			RemoveSettings(typeof(T));
		}

		public void RemoveSettings(Type type)
		{
			int index = settings.FindIndex(s => s != null && s.GetType() == type);
			if (index < 0)
				throw new InvalidOperationException("Effect doesn't exist in the profile");
			settings.RemoveAt(index);
			isDirty = true;
		}

		public bool HasSettings<T>() where T : PostProcessEffectSettings
		{
			return HasSettings(typeof(T));
		}

		public bool HasSettings(Type type)
		{
			return settings.Exists(s => s != null && s.GetType() == type);
		}

		public T GetSetting<T>() where T : PostProcessEffectSettings
		{
			T result;
			TryGetSettings(out result);
			return result;
		}

		public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
		{
			foreach (PostProcessEffectSettings s in settings)
			{
				if (s is T)
				{
					outSetting = (T)s;
					return true;
				}
			}
			outSetting = null;
			return false;
		}
	}

	public sealed class PostProcessVolume : MonoBehaviour
	{
		public PostProcessProfile sharedProfile;
		public bool isGlobal;
		public float blendDistance;
		public float weight = 1f;
		public float priority;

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

		public bool HasInstantiatedProfile()
		{
			return m_InternalProfile != null;
		}
	}

	public sealed class PostProcessLayer : MonoBehaviour
	{
		public Transform volumeTrigger;
		public LayerMask volumeLayer;
		public bool stopNaNPropagation = true;
		public bool finalBlitToCameraTarget;
	}

	public sealed class PostProcessManager
	{
		static readonly PostProcessManager s_Instance = new PostProcessManager();

		PostProcessManager()
		{
		}

		public static PostProcessManager instance { get { return s_Instance; } }

		public PostProcessVolume QuickVolume(int layer, float priority, params PostProcessEffectSettings[] settings)
		{
			GameObject go = new GameObject("Quick Volume");
			go.layer = layer;
			PostProcessVolume volume = go.AddComponent<PostProcessVolume>();
			volume.priority = priority;
			volume.isGlobal = true;
			PostProcessProfile profile = volume.profile;
			foreach (PostProcessEffectSettings s in settings)
				profile.AddSettings(s);
			return volume;
		}
	}

	[Serializable]
	public sealed class DepthOfField : PostProcessEffectSettings
	{
		public FloatParameter focusDistance = new FloatParameter { value = 10f };
		public FloatParameter aperture = new FloatParameter { value = 5.6f };
		public FloatParameter focalLength = new FloatParameter { value = 50f };
		public KernelSizeParameter kernelSize = new KernelSizeParameter { value = KernelSize.Medium };
	}

	[Serializable]
	public sealed class Bloom : PostProcessEffectSettings
	{
		public FloatParameter intensity = new FloatParameter { value = 0f };
		public FloatParameter threshold = new FloatParameter { value = 1f };
		public FloatParameter softKnee = new FloatParameter { value = 0.5f };
		public FloatParameter diffusion = new FloatParameter { value = 7f };
		public ColorParameter color = new ColorParameter { value = Color.white };
	}

	[Serializable]
	public sealed class Vignette : PostProcessEffectSettings
	{
		public VignetteModeParameter mode = new VignetteModeParameter { value = VignetteMode.Classic };
		public ColorParameter color = new ColorParameter { value = new Color(0f, 0f, 0f, 1f) };
		public Vector2Parameter center = new Vector2Parameter { value = new Vector2(0.5f, 0.5f) };
		public FloatParameter intensity = new FloatParameter { value = 0f };
		public FloatParameter smoothness = new FloatParameter { value = 0.2f };
		public FloatParameter roundness = new FloatParameter { value = 1f };
		public BoolParameter rounded = new BoolParameter { value = false };
	}

	[Serializable]
	public sealed class ColorGrading : PostProcessEffectSettings
	{
		public GradingModeParameter gradingMode = new GradingModeParameter { value = GradingMode.HighDefinitionRange };
		public TonemapperParameter tonemapper = new TonemapperParameter { value = Tonemapper.None };
		public FloatParameter postExposure = new FloatParameter { value = 0f };
		public FloatParameter temperature = new FloatParameter { value = 0f };
		public FloatParameter tint = new FloatParameter { value = 0f };
		public ColorParameter colorFilter = new ColorParameter { value = Color.white };
		public FloatParameter hueShift = new FloatParameter { value = 0f };
		public FloatParameter saturation = new FloatParameter { value = 0f };
		public FloatParameter contrast = new FloatParameter { value = 0f };
		public FloatParameter brightness = new FloatParameter { value = 0f };
	}

	[Serializable]
	public sealed class ChromaticAberration : PostProcessEffectSettings
	{
		public TextureParameter spectralLut = new TextureParameter { value = null };
		public FloatParameter intensity = new FloatParameter { value = 0f };
		public BoolParameter fastMode = new BoolParameter { value = false };
	}

	[Serializable]
	public sealed class AmbientOcclusion : PostProcessEffectSettings
	{
		public AmbientOcclusionModeParameter mode = new AmbientOcclusionModeParameter { value = AmbientOcclusionMode.MultiScaleVolumetricObscurance };
		public FloatParameter intensity = new FloatParameter { value = 0f };
		public ColorParameter color = new ColorParameter { value = Color.black };
	}

	[Serializable]
	public sealed class Grain : PostProcessEffectSettings
	{
		public BoolParameter colored = new BoolParameter { value = true };
		public FloatParameter intensity = new FloatParameter { value = 0f };
		public FloatParameter size = new FloatParameter { value = 1f };
		public FloatParameter lumContrib = new FloatParameter { value = 0.8f };
	}

	[Serializable]
	public sealed class MotionBlur : PostProcessEffectSettings
	{
		public FloatParameter shutterAngle = new FloatParameter { value = 270f };
		public IntParameter sampleCount = new IntParameter { value = 10 };
	}
}
