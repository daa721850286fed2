/*
 * Draws beams with one or more LineRenderers, each running from this object's parent position to a
 * target point that UpdateLaser supplies every time it is called. StopLaser either hides the
 * trails at once, or first slides their start point along the last origin-to-target line until it
 * reaches the target. mStoppingCoroutine shows whether that slide is running, and IsActive treats
 * a stopping laser as inactive.
 */
using System.Collections;
using UnityEngine;

public class Laser : MonoBehaviour
{
    public LineRenderer[] Trails;

    [Tooltip("The speed at which the trail travels to the target location after the laser has told to stop.")]
    public float StoppingSpeed = 1.0f;

    private Coroutine mStoppingCoroutine;
    private Vector3 mOrigin = Vector3.zero;
    private Vector3 mTarget = Vector3.zero;

    public void StartLaser()
    {
        // Restarting cancels a stop animation in progress, so the animation cannot hide the trails
        // that were just re-enabled.
        if (mStoppingCoroutine != null)
        {
            StopCoroutine(mStoppingCoroutine);
            mStoppingCoroutine = null;
        }

        for (int i = 0; i < Trails.Length; i++)
        {
            Trails[i].enabled = true;
            Trails[i].SetPosition(0, gameObject.transform.parent.position);
        }
    }

    public void StopLaser(bool instantly = false)
    {
        // The instant path also ends any running slide. The slide path starts only once, so
        // repeated calls while it runs are ignored.
        if (instantly)
        {
            if (mStoppingCoroutine != null)
            {
                StopCoroutine(mStoppingCoroutine);
            }
            mStoppingCoroutine = null;
            for (int i = 0; i < Trails.Length; i++)
            {
                Trails[i].enabled = false;
            }
        }
        else if (mStoppingCoroutine == null)
        {
            mStoppingCoroutine = StartCoroutine(Stopping());
        }
    }

    public void UpdateLaser(Vector3 origin, Vector3 target)
    {
        for (int i = 0; i < Trails.Length; i++)
        {
            Trails[i].enabled = true;
            Trails[i].SetPosition(0, gameObject.transform.parent.position);
            Trails[i].SetPosition(1, target);
            // Kept only for Stopping. The drawn start point comes from the parent's position, not
            // from origin.
            mOrigin = origin;
            mTarget = target;
        }
    }

    private IEnumerator Stopping()
    {
        Vector3 currentOrigin = mOrigin;
        float currentLerpPercentage = 0.0f;
        while (currentLerpPercentage < 1.0f)
        {
            // The fraction grows by StoppingSpeed per second. A speed of 1 takes about 1 second
            // and a speed of 4 about 0.25 seconds to reach the target.
            currentLerpPercentage += StoppingSpeed * Time.deltaTime;
            currentOrigin = Vector3.Lerp(mOrigin, mTarget, currentLerpPercentage);
            for (int i = 0; i < Trails.Length; i++)
            {
                Trails[i].SetPosition(0, currentOrigin);
            }
            yield return null;
        }

        // Ends through the instant path, which hides the trails and clears mStoppingCoroutine.
        StopLaser(true);
    }

    public Vector3 GetDirection()
    {
        if (Trails.Length > 0)
        {
            // Returns the first trail's transform forward, not the direction between its two
            // points. It returns Vector3.zero when there are no trails.
            return Trails[0].transform.forward;
        }

        return Vector3.zero;
    }

    public bool IsActive()
    {
        return mStoppingCoroutine == null
            && Trails.Length > 0
            && Trails[0].enabled;
    }
}
