using UnityEngine;

public class TweenRendererMaterialColor : MonoBehaviour, IResettable {

	public Renderer Renderer;
	public string PropertyName = "_Color";
	public Color Start = Color.black;
	public Color End = Color.white;
	public TweenParams Params;

	private TweenColor mTween = new TweenColor();

	void Awake() {
		if (Renderer == null) {
			Renderer = GetComponent<Renderer>();
		}
		DoReset();
	}

	public void DoReset() {
		mTween.ChangeTweenParameters(Start, End, Params);
		Renderer.material.SetColor(PropertyName, Start);
	}

	void Update() {
		Renderer.material.SetColor(PropertyName, mTween.TweenValue());
		if (!mTween.IsTweening()) {
			enabled = false;
		}
	}
}
