/*
 * Reports the player as stuck once its own movement speed has stayed below a threshold for a set
 * time. The external velocity applied in the last step is removed before each test.
 */
using UnityEngine;

public class PlayerStuckMonitor : MonoBehaviour
{
    [Tooltip("The positional change per second required to count as 'stuck' or not for any single update - but that doesn't mean we're stuck; this condition needs to be valid for a period of time.")]
    public float DeltaPositionPerSecondIsStuckThreshold = 0.001f;

    [Tooltip("The positional change test must be valid for this duration to properly qualify as being 'stuck'.")]
    public float TotalQualifyingIsStuckDuration = 0.08f;
    
    private Vector3 mLastSampledPosition;
    private float mStuckElapsedDuration;
    
    private VelocityCache mVelocityCache;

    public DevBool IsLoggingEnabled;

    private void Start()
    {
        PlayerLogic logic = this.GetComponentWithAssert<PlayerLogic>();
        this.mVelocityCache = logic.VelocityCache;
    }

    private void LateUpdate()
    {
        float deltaTime = Time.deltaTime;
        // Frames with no elapsed time are skipped; they neither add to nor reset the stuck timer.
        if (deltaTime == 0.0f)
        {
            return;
        }

        Vector3 currentPosition = transform.position;

        Vector3 posDelta = (currentPosition - mLastSampledPosition);

        Vector3 posDeltaPerSecond = posDelta / deltaTime;

        Vector3 previouslyAppliedExternalVelocity = mVelocityCache.GetPreviouslyAppliedExternalVelocity();

        // Movement that matches the previously applied external velocity is removed before the
        // test.
        posDeltaPerSecond -= previouslyAppliedExternalVelocity;

        // Compares squared values, which avoids a square root. At about 60 frames per second, five
        // still frames add about 0.083 seconds and pass the 0.08 default; four do not.
        if (posDeltaPerSecond.sqrMagnitude < Mathf.Pow(this.DeltaPositionPerSecondIsStuckThreshold, 2))
        {
            mStuckElapsedDuration += deltaTime;
        }
        else
        {
            mStuckElapsedDuration = 0.0f;
        }

        // The first sample compares against the zero vector, which usually gives a large delta and
        // resets the timer.
        mLastSampledPosition = currentPosition;
    }

    public bool IsStuck()
    {
        return (mStuckElapsedDuration >= TotalQualifyingIsStuckDuration);
    }
}
