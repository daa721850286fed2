/*
 * Tints the boss's renderers by restarting each material color tween toward a given color.
 * Duration is read at each StartFlash, so callers set it first, and reset disables all tweens.
 */
using UnityEngine;

public class BossFlash : MonoBehaviour, IResettable {

	public TweenRendererMaterialColor[] MaterialTweens;
	public Color DefaultColor;
	public Color QuickColor;
	public float Duration = 0.5f;

	public void DoReset() {
		foreach (TweenRendererMaterialColor materialTween in MaterialTweens) {
			materialTween.enabled = false;
		}
	}

	public void StartFlash(Color color) {
		foreach (TweenRendererMaterialColor materialTween in MaterialTweens) {
		   materialTween.End = color;
		   materialTween.Params.Duration = Duration;
		   materialTween.DoReset();
		   materialTween.enabled = true;
		}
	}
}
