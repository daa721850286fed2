/*
 * Drives the HUD silhouette fade, to black or back to the scene, chosen by Animation. Without
 * WaitForEnd it ends at once and only starts the animation. With it, it ends immediately if the
 * controller already rests in the target state; otherwise it subscribes to the matching fade-end
 * event, starts the animation and ends when that event arrives. OnStop unsubscribes from the event
 * chosen again from Animation.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Name("Scene To Black")]
public class SceneToBlack : ActionTask {

	protected override string info {
		get {return Animation.value != EAnimations.SceneToBlack ? "Black To Scene" : "Scene To Black"; }}

	public enum EAnimations
    {
		SceneToBlack = 0,
		BlackToScene
    }

	public BBParameter<EAnimations> Animation;
	public BBParameter<bool> WaitForEnd = true;

	protected override void OnExecute()
	{
		base.OnExecute();

		var isSceneToBlack = Animation.value == EAnimations.SceneToBlack;

		if (!WaitForEnd.value)
		{
			EndAction();
		}
        else
        {
			if (isSceneToBlack)
			{
				if (HudSilhouetteController.instance.IsFadeOut && !HudSilhouetteController.instance.IsAnimating)
				{
					EndAction();
					return;
				}

				EventDispatcher<FadeOutEnd>.Subscribe(OnFadeOutEnd);
			}
			else
			{
				if (HudSilhouetteController.instance.IsFadeIn && !HudSilhouetteController.instance.IsAnimating)
				{
					EndAction();
					return;
				}

				EventDispatcher<FadeInEnd>.Subscribe(OnFadeInEnd);
			}
        }

		// Also reached on the non-waiting path, where the action has already ended but the
		// animation still has to start.
		HudSilhouetteController.instance.Animate(isSceneToBlack);
    }

	public void OnFadeOutEnd(FadeOutEnd ev)
    {
		// The isRunning check ignores fade-end events that arrive after the action has finished.
		if (isRunning && WaitForEnd.value)
        {
			EndAction();
        }
    }

	public void OnFadeInEnd(FadeInEnd ev)
    {
		if (isRunning && WaitForEnd.value)
		{
			EndAction();
		}
	}

	protected override void OnStop()
	{
		if (WaitForEnd.value)
		{
			var isSceneToBlack = Animation.value == EAnimations.SceneToBlack;

			if (isSceneToBlack)
			{
				EventDispatcher<FadeOutEnd>.Unsubscribe(OnFadeOutEnd);
			}
			else
			{
				EventDispatcher<FadeInEnd>.Unsubscribe(OnFadeInEnd);
			}
		}

		base.OnStop();
	}
}
