/*
 * Fades scenery that stands between the player and the camera, but only inside the hub world.
 * Entering the hub world starts CheckOccluders on a repeat. Leaving it, or destroying the
 * component, stops the checks and fades every tracked object back. Each check casts one ray toward
 * the camera: CheckFadeIns restores tracked groups the ray no longer hits, then CheckFadeOuts
 * starts fading newly hit ones. mFaders holds the groups currently faded.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PlayerOccluderFader : MonoBehaviour
{
    private const float UpdateInterval = 0.2f;

    [SerializeField]
    private LayerMask FadeablesMask;

    [SerializeField]
    private float FadeOutOpacity = 0.5f;

    [SerializeField]
    private float FadeInDuration = 0.5f;

    [SerializeField]
    private float FadeOutDuration = 0.5f;
    
    private RaycastHit[] mRaycastHits;

    private List<FadeableGroup> mFaders = new List<FadeableGroup>();

    private void Awake()
    {
        // The ray reports at most five hits; any further colliders along it are not seen.
        mRaycastHits = new RaycastHit[5];

        EventDispatcher<SceneTransitionEnteredHubWorld>.Subscribe(OnSceneTransitionEnteredHubWorld);
        EventDispatcher<SceneTransitionExitedHubWorld>.Subscribe(OnSceneTransitionExitedHubWorld);
    }

    private void OnDestroy()
    {
        EventDispatcher<SceneTransitionEnteredHubWorld>.Unsubscribe(OnSceneTransitionEnteredHubWorld);
        EventDispatcher<SceneTransitionExitedHubWorld>.Unsubscribe(OnSceneTransitionExitedHubWorld);

        StopCheckingOccluders();
    }

    private void CheckOccluders()
    {
        // The ray starts half a unit above this object's position and stops at the camera.
        Vector3 centerPosition = transform.position + (Vector3.up * 0.5f);
        Vector3 cameraPosition = CameraManager.Instance.Camera.transform.position;

        Vector3 difference = cameraPosition - centerPosition;
        Ray ray = new Ray(centerPosition, difference);

        int hitsNum = Physics.RaycastNonAlloc(ray, mRaycastHits, difference.magnitude, FadeablesMask);

        // Fade-ins run first, so groups that CheckFadeOuts adds in this pass are not tested again.
        CheckFadeIns(mRaycastHits, hitsNum);
        CheckFadeOuts(mRaycastHits, hitsNum);
    }

    private void CheckFadeOuts(RaycastHit[] hits, int hitsNum)
    {
        for (int iHit = 0; iHit < hitsNum; ++iHit)
        {
            var hit = hits[iHit];

            bool shouldAdd = true;
            for (int iFader = 0; iFader < mFaders.Count; ++iFader)
            {
                var fader = mFaders[iFader];
                if (hit.collider.gameObject == fader.gameObject)
                {
                    shouldAdd = false;
                    break;
                }
            }

            if (shouldAdd)
            {
                // Only a FadeableGroup on the hit collider's own GameObject counts; hits without
                // one are ignored and tried again on the next check.
                FadeableGroup fader = hit.collider.gameObject.GetComponent<FadeableGroup>();
                if (fader != null)
                {
                    // Starts the fade-out using FadeOutOpacity and FadeOutDuration.
                    fader.StartFadeToAlpha(1.0f, FadeOutOpacity, FadeOutDuration);
                    mFaders.Add(fader);
                }
            }
        }
    }

    private void CheckFadeIns(RaycastHit[] hits, int hitsNum)
    {
        for (int iPlayerFader = 0; iPlayerFader < mFaders.Count; ++iPlayerFader)
        {
            FadeableGroup playerFader = mFaders[iPlayerFader];
            bool stillOccluded = false;

            for (int iHit = 0; iHit < hitsNum; ++iHit)
            {
                var hit = hits[iHit];
                if (playerFader.gameObject == hit.collider.gameObject)
                {
                    stillOccluded = true;
                    break;
                }
            }

            if (!stillOccluded)
            {
                mFaders.Remove(playerFader);
                // Steps back after the removal so the item that shifted into this slot is not
                // skipped.
                --iPlayerFader;
                playerFader.StartFadeToAlpha(1.0f, FadeInDuration);
            }
        }
    }

    private void OnSceneTransitionEnteredHubWorld(SceneTransitionEnteredHubWorld ev)
    {
        StartCheckingOccluders();
    }

    private void OnSceneTransitionExitedHubWorld(SceneTransitionExitedHubWorld ev)
    {
        StopCheckingOccluders();
    }

    private void StartCheckingOccluders()
    {
        // Runs at once and then repeats every UpdateInterval seconds until CancelInvoke.
        InvokeRepeating("CheckOccluders", 0.0f, UpdateInterval);
    }

    private void StopCheckingOccluders()
    {
        // Cancels every pending Invoke on this component, not only CheckOccluders.
        CancelInvoke();

        for (int iFader = 0; iFader < mFaders.Count; ++iFader)
        {
            FadeableGroup fader = mFaders[iFader];
            // Skips groups whose objects have been destroyed.
            if (fader != null)
            {
                fader.StartFadeToAlpha(1.0f, FadeInDuration);
            }
        }
        mFaders.Clear();
    }
}
