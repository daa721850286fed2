/*
 * Sets every blend shape weight to zero on the renderers listed by a sibling
 * SkinnedMeshRendererLookup, then rebinds the sibling Animator. It does this before a player reset
 * and when a scene transition leaves a 2D level or the hub world. Awake asserts that both
 * components are present and subscribes; OnDestroy removes the same three subscriptions.
 */
using UnityEngine;
public class ClearPlayerBlendShapesPreReset : MonoBehaviour
{
	private SkinnedMeshRendererLookup mSkinnedMeshRendererLookup;
    private Animator mAnimator;

    private void Awake()
    {
        mAnimator = this.GetComponentWithAssert<Animator>();
        mSkinnedMeshRendererLookup = this.GetComponentWithAssert<SkinnedMeshRendererLookup>();
        EventDispatcher<PrePlayerResetEvent>.Subscribe(OnPrePlayerResetEvent);
        EventDispatcher<SceneTransitionExited2DLevel>.Subscribe(OnSceneTransitionExited2DLevel);
        EventDispatcher<SceneTransitionExitedHubWorld>.Subscribe(OnSceneTransitionExitedHubWorld);
    }

    private void OnDestroy()
    {
        EventDispatcher<PrePlayerResetEvent>.Unsubscribe(OnPrePlayerResetEvent);
        EventDispatcher<SceneTransitionExited2DLevel>.Unsubscribe(OnSceneTransitionExited2DLevel);
        EventDispatcher<SceneTransitionExitedHubWorld>.Unsubscribe(OnSceneTransitionExitedHubWorld);
    }

    private void OnPrePlayerResetEvent(PrePlayerResetEvent ev)
    {
        ResetBlendShapes();
    }

    private void OnSceneTransitionExited2DLevel(SceneTransitionExited2DLevel ev)
    {
        ResetBlendShapes();
    }

    private void OnSceneTransitionExitedHubWorld(SceneTransitionExitedHubWorld ev)
    {
        ResetBlendShapes();
    }

    private void ResetBlendShapes()
    {
        // Each lookup entry wraps a renderer, which is reached through its Renderer member.
        for (int i = 0; i < mSkinnedMeshRendererLookup.Renderers.Length; i++)
        {
            SkinnedMeshRenderer renderer = mSkinnedMeshRendererLookup.Renderers[i].Renderer;
            // The count is read from the shared mesh asset, but the weights are set on this
            // renderer instance only.
            int blendShapeCount = renderer.sharedMesh.blendShapeCount;
            for (int j = 0; j < blendShapeCount; ++j)
            {
                // Weight 0 is the rest pose for that shape.
                renderer.SetBlendShapeWeight(j, 0);
            }
        }

        //rebind the animator to reset any forgotten blends
        mAnimator.Rebind();
    }
}
