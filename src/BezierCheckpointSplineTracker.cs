/*
 * Tracks which checkpoint of its spline was entered last and narrows closest-point searches to the
 * span around that checkpoint. Awake subscribes to the spline's TriggerEnterEvent, and each entry
 * sets CurrentCheckpoint and raises OnBecameActive. A new checkpoint only affects the search
 * window once UpdateClosestPointParams runs. Start calls it once; after that it runs only when
 * called.
 */
using System;

using UnityEngine;

[RequireComponent(typeof(BezierCheckpointSpline))]
public class BezierCheckpointSplineTracker : MonoBehaviour
{
    public int CurrentCheckpoint { get; private set; }

    public Action<BezierCheckpointSplineTracker> OnBecameActive;

    private int mNumberOfCheckpoints;

    protected BezierCheckpointSpline mBezierCheckpointSpline;

    public BezierSpline.ClosestPointOnBezierParams ClosestPointOnBezierParams = new BezierSpline.ClosestPointOnBezierParams 
    { 
        StartTime = 0.0f,
        EndTime = 1.0f,
        NumberOfPasses = 2,
        NumberOfStepsFirstPass = 15,
        NumberOfStepsSubsequentPasses = 7,
        InitalDelta = 0.005f,
        DeltaRefineMultiplier = 0.1f
    };

    public DevBool DebugDrawStartEnd = false;

    protected virtual void Awake()
    {
        mBezierCheckpointSpline = this.GetComponentWithAssert<BezierCheckpointSpline>();
        mBezierCheckpointSpline.TriggerEnterEvent += OnBezierCheckpointSplineTriggerEnter;
        CurrentCheckpoint = 0;
    }

    protected virtual void Start()
    {
        // Read in Start rather than Awake because the spline builds its checkpoints in its own
        // Awake.
        mNumberOfCheckpoints = mBezierCheckpointSpline.CheckpointCount;
        UpdateClosestPointParams();
    }

    protected virtual void OnDestroy()
    {
        mBezierCheckpointSpline.TriggerEnterEvent -= OnBezierCheckpointSplineTriggerEnter;
    }

    private void OnBezierCheckpointSplineTriggerEnter(Collider collider, BezierCheckpointSplineTriggerEventSender sender)
    {
        // Any collider entering a checkpoint trigger counts; the collider is not inspected.
        CurrentCheckpoint = sender.CheckpointIndex;

        OnBecameActive?.Invoke(this);
    }

    public void UpdateClosestPointParams()
    {
        // The window runs from one checkpoint before to one after, as fractions of count - 1 and
        // clamped to the ends. With 5 checkpoints and current 2 it is 0.25 to 0.75; with current 0
        // it is 0 to 0.25.
        ClosestPointOnBezierParams.StartTime = (float)Mathf.Max(CurrentCheckpoint - 1, 0) / (mNumberOfCheckpoints - 1);
        ClosestPointOnBezierParams.EndTime = (float)Mathf.Min(CurrentCheckpoint + 1, mNumberOfCheckpoints - 1) / (mNumberOfCheckpoints - 1);
    }

    public float ClosestTimeOnBezier(Vector3 position)
    {
        return mBezierCheckpointSpline.GetClosestTimeToWorldPoint(position, ClosestPointOnBezierParams);
    }

    public Vector3 ClosestPointOnBezier(Vector3 position)
    {
        return mBezierCheckpointSpline.GetClosestPointToWorldPoint(position, ClosestPointOnBezierParams);
    }

    public Vector3 GetPoint(float time)
    {
        return mBezierCheckpointSpline.GetPoint(time);
    }
}
