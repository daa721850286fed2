/*
 * A quill pickup with a renderer under both its Static and its Dynamic child. SetVisible shows or
 * hides both renderers together and overrides the base method.
 */
using UnityEngine;

public class MultiQuillPickup : QuillPickup {
	private Renderer[] mQuillRenderers;

	protected override void Awake() {
		base.Awake();

		mQuillRenderers = new Renderer[2];
		mQuillRenderers[0] = Static.GetComponentInChildrenWithAssert<Renderer>();
		mQuillRenderers[1] = Dynamic.GetComponentInChildrenWithAssert<Renderer>();
	}

	public override void SetVisible(bool visible) {
		for (int i = 0; i < mQuillRenderers.Length; i++) {
			mQuillRenderers[i].enabled = visible;
		}
	}
}
