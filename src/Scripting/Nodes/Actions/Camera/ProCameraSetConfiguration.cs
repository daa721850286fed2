/*
 * Activates a camera configuration with a transition time and, when duration is positive, times
 * that duration. After it, the configuration can optionally be cleared. Time builds up in
 * OnCustomUpdate, which OnUpdate calls while the node runs; with waitActionFinish off it is also
 * registered with MonoManager.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion.Services;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Name("ProCamera Set Configuration")]
	[Category("Scriptos/Camera")]
	public class ProCameraSetConfiguration : ActionTask
	{
		public CameraConfiguration config;

		public BBParameter<float> transitionTime;

		public BBParameter<float> duration;

		public bool restoreDefault;

		public bool waitActionFinish = true;

		private float mCurrentTime;

		private ProCamera2DConfigurationTweener mConfigurationTweener;

		protected override string OnInit()
		{
			mConfigurationTweener = Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.GetComponent<ProCamera2DConfigurationTweener>();
			return null;
		}

		protected override void OnExecute()
		{
			// Reset on each run so that a repeated node counts its duration from zero.
			mCurrentTime = 0f;
			mConfigurationTweener.SetActiveConfiguration(config, transitionTime.value);
			// A duration of 0 or less ends the node right after the configuration is set, and
			// nothing is restored later.
			if (duration.value > 0)
			{
				if (!waitActionFinish)
				{
					MonoManager.AddUpdateMethod(OnCustomUpdate);
					EndAction();
				}
			}
			else EndAction();
		}

		void OnCustomUpdate()
		{
			mCurrentTime += Time.deltaTime;
			// With duration 2 and frames of 0.5, the fourth call reaches 2 and finishes.
			if (mCurrentTime >= duration.value)
			{
				// The configuration is cleared only if this node's config is still the active one,
				// so a configuration set since then stays in place.
				if (restoreDefault && mConfigurationTweener.IsActiveConfiguration(config))
				{
					mConfigurationTweener.ClearConfiguration(true);
				}
				MonoManager.RemoveUpdateMethod(OnCustomUpdate);
				EndAction();
			}
		}

		protected override void OnUpdate()
		{
			OnCustomUpdate();
		}
	}
}
