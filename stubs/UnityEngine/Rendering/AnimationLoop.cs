// Stand-in of the Unity engine: the animation and rendering part of the player loop (animators, particles, trails, cameras) and its reset.
namespace UnityEngine
{
	public static partial class Engine
	{
		static partial void AnimationUpdate()
		{
			Animator.UpdateAll();
			ParticleSystem.UpdateAll();
			TrailRenderer.UpdateAll();
		}

		static partial void Render()
		{
			Camera.RenderAll();
		}

		static partial void AnimationReset()
		{
			Animator.ResetAll();
			ParticleSystem.ResetAll();
			TrailRenderer.ResetAll();
			Camera.ResetAll();
			Shader.ResetAll();
			RenderSettings.Reset();
			QualitySettings.Reset();
			LightmapSettings.Reset();
			Screen.Reset();
			GL.Reset();
			RenderTexture.active = null;
		}
	}
}
