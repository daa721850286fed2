/*
 * Records which tracker in a BezierCheckpointSplinePathSequence tree most recently raised
 * OnBecameActive, that is, whose spline had a checkpoint trigger entered last. Awake builds the
 * sequence tree and subscribes recursively to every tracker in it, and OnDestroy removes the same
 * handlers. Subclasses call GetSplinePathFromSplineTracker to find the active tracker's path and
 * the index of the root path that contains it.
 */
using UnityEngine;

[RequireComponent(typeof(BezierCheckpointSplinePathSequence))]
public class BezierCheckpointSplineSequenceTracker : MonoBehaviour
{
    protected BezierCheckpointSplinePathSequence mCheckpointSequence;

    protected BezierCheckpointSplineTracker mActiveSplineTracker;

    protected virtual void Awake()
    {
        mCheckpointSequence = this.GetComponentWithAssert<BezierCheckpointSplinePathSequence>();
        // Called here so the tree exists before it is walked. Repeat calls from other components
        // do not rebuild it.
        mCheckpointSequence.InitialiseSplinePaths();

        for (int i = 0; i < mCheckpointSequence.SplinePaths.Count; ++i)
        {
            SubscribeToSplineTrackerBecameActive(mCheckpointSequence.SplinePaths[i]);
        }
    }

    protected virtual void OnDestroy()
    {
        for (int i = 0; i < mCheckpointSequence.SplinePaths.Count; ++i)
        {
            UnsubscribeToSplineTrackerBecameActive(mCheckpointSequence.SplinePaths[i]);
        }
    }

    private void SubscribeToSplineTrackerBecameActive(BezierCheckpointSplinePathSequence.SplinePath path)
    {
        // Paths without a spline have no tracker, but their children are still visited.
        if (path.SplineTracker)
        {
            path.SplineTracker.OnBecameActive += OnSplineTrackerBecameActive;
        }

        for (int i = 0; i < path.ChildPaths.Count; ++i)
        {
            SubscribeToSplineTrackerBecameActive(path.ChildPaths[i]);
        }
    }

    private void UnsubscribeToSplineTrackerBecameActive(BezierCheckpointSplinePathSequence.SplinePath path)
    {
        if (path.SplineTracker)
        {
            path.SplineTracker.OnBecameActive -= OnSplineTrackerBecameActive;
        }

        for (int i = 0; i < path.ChildPaths.Count; ++i)
        {
            UnsubscribeToSplineTrackerBecameActive(path.ChildPaths[i]);
        }
    }

    private void OnSplineTrackerBecameActive(BezierCheckpointSplineTracker splineTracker)
    {
        // The latest event wins. The field stays null until some tracker's checkpoint is entered.
        mActiveSplineTracker = splineTracker;
    }

    /// <summary>
    /// Searches each root depth-first in order and returns the first path whose tracker equals
    /// mActiveSplineTracker. pathIndex is the index of the root containing the match, not its
    /// depth. If the active tracker is in a child of root 1, the child is returned with pathIndex
    /// 1. When nothing matches, the result is null and pathIndex is -1.
    /// </summary>
    protected BezierCheckpointSplinePathSequence.SplinePath GetSplinePathFromSplineTracker(out int pathIndex)
    {
        BezierCheckpointSplinePathSequence.SplinePath path = null;
        pathIndex = -1;

        for (int i = 0; i < mCheckpointSequence.SplinePaths.Count; ++i)
        {
            if ((path = RecursiveGetSplinePathFromSplineTracker(mCheckpointSequence.SplinePaths[i], mActiveSplineTracker)) != null)
            {
                pathIndex = i;
                return path;
            }
        }

        return null;
    }

    private BezierCheckpointSplinePathSequence.SplinePath RecursiveGetSplinePathFromSplineTracker(BezierCheckpointSplinePathSequence.SplinePath splinePath, BezierCheckpointSplineTracker splineTracker)
    {
        if (splinePath.SplineTracker == splineTracker)
        {
            return splinePath;
        }

        BezierCheckpointSplinePathSequence.SplinePath path = null;

        for (int i = 0; i < splinePath.ChildPaths.Count; ++i)
        {
            if ((path = RecursiveGetSplinePathFromSplineTracker(splinePath.ChildPaths[i], splineTracker)) != null)
            {
                return path;
            }
        }

        return null;
    }
}
