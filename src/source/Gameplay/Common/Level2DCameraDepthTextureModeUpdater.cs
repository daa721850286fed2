/*
 * Keeps a count of requests for DepthNormals on this camera, so several users can share the flag.
 * The first AddDepthTextureMode adds the flag, and only the Remove that brings the count back to
 * zero clears it. Leaving the hub world takes a snapshot of the camera's depth mode as the
 * default. Entering the hub world restores that default and resets the count, dropping all
 * outstanding requests. Only the DepthNormals bit of a request matters, and other modes passed in
 * are ignored.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class Level2DCameraDepthTextureModeUpdater : MonoBehaviour
{
    private Camera mCamera;
    private int mDepthNormalsCount = 0;
    private DepthTextureMode mDefaultMode = DepthTextureMode.Depth;

    private void Awake()
    {
        mCamera = this.GetComponentWithAssert<Camera>();

        EventDispatcher<SceneTransitionExitedHubWorld>.Subscribe(OnSceneTransitionExitedHubWorld);
        EventDispatcher<SceneTransitionEnteredHubWorld>.Subscribe(OnSceneTransitionEnteredHubWorld);
    }
    
    private void OnDestroy()
    {
        // Subscriptions made in Awake are removed here, so the static dispatchers stop calling a
        // destroyed component.
        EventDispatcher<SceneTransitionExitedHubWorld>.Unsubscribe(OnSceneTransitionExitedHubWorld);
        EventDispatcher<SceneTransitionEnteredHubWorld>.Unsubscribe(OnSceneTransitionEnteredHubWorld);
    }

    private void OnSceneTransitionExitedHubWorld(SceneTransitionExitedHubWorld eventParams)
    {
        mDefaultMode = mCamera.depthTextureMode;
    }

    private void OnSceneTransitionEnteredHubWorld(SceneTransitionEnteredHubWorld eventParams)
    {
        mDepthNormalsCount = 0;
        mCamera.depthTextureMode = mDefaultMode;
    }

    public void AddDepthTextureMode(DepthTextureMode mode)
    {
        if (mode.Has(DepthTextureMode.DepthNormals))
        {
            // Example: two users add DepthNormals, giving a count of 2. The first remove leaves 1
            // and the flag stays set. The second remove reaches 0 and clears the flag.
            mDepthNormalsCount++;
            mCamera.depthTextureMode = mCamera.depthTextureMode.Append(DepthTextureMode.DepthNormals);
        }
    }

    public void RemoveDepthTextureMode(DepthTextureMode mode)
    {
        if (mode.Has(DepthTextureMode.DepthNormals))
        {
            mDepthNormalsCount--;
            if (mDepthNormalsCount == 0)
            {
                mCamera.depthTextureMode = mCamera.depthTextureMode.Remove(DepthTextureMode.DepthNormals);
            }
        }
    }
}
