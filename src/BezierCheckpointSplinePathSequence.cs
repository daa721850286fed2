/*
 * Turns a flat serialised array of splines with child indexes into a tree of SplinePath objects.
 * Each node holds its spline, that spline's tracker and its child paths. InitialiseSplinePaths
 * runs the conversion only once. Entries reached as children are flagged AlreadyChecked so the
 * root loop skips them. An entry listed as a child by an earlier entry is never a root, but one
 * listed only by a later entry becomes both a root and a child.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class BezierCheckpointSplinePathSequence : MonoBehaviour
{
    [Serializable]
    public class SplinePathSerialised
    {
        public BezierCheckpointSpline Spline;
        public int[] ChildPathIndexes;
        /// <summary>
        /// A scratch flag, used only while converting.
        /// </summary>
        public bool AlreadyChecked;
    }

    public class SplinePath
    {
        public BezierCheckpointSpline Spline;
        public BezierCheckpointSplineTracker SplineTracker;
        public List<SplinePath> ChildPaths = new List<SplinePath>();
    }

    private bool mInit;

    public List<SplinePath> SplinePaths = new List<SplinePath>();

    [SerializeField]
    private SplinePathSerialised[] mSerialisedSplinePaths = new SplinePathSerialised[0];

    public void InitialiseSplinePaths()
    {
        // The guard lets several trackers call this method while sharing one tree.
        if (!mInit)
        {
            mInit = true;
            ConvertSplinePathsSerialisedToSplinePaths();
        }
    }

    private void ConvertSplinePathsSerialisedToSplinePaths()
    {
        SplinePaths.Clear();

        for (int i = 0; i < mSerialisedSplinePaths.Length; ++i)
        {
            // The flags are cleared first because they are serialised and can hold values from an
            // earlier conversion.
            mSerialisedSplinePaths[i].AlreadyChecked = false;
        }

        for (int i = 0; i < mSerialisedSplinePaths.Length; ++i)
        {
            if (!mSerialisedSplinePaths[i].AlreadyChecked)
            {
                mSerialisedSplinePaths[i].AlreadyChecked = true;
                SplinePaths.Add(CreateSplinePathFromSplinePathSerialised(i));
            }
        }
    }

    private SplinePath CreateSplinePathFromSplinePathSerialised(int serialisedIndex)
    {
        SplinePath path = new SplinePath 
        { 
            Spline = mSerialisedSplinePaths[serialisedIndex].Spline 
        };

        // With no spline assigned, SplineTracker stays null; the sequence tracker checks for that
        // before subscribing.
        if (path.Spline) path.SplineTracker = path.Spline.GetComponentWithAssert<BezierCheckpointSplineTracker>();

        for (int i = 0; i < mSerialisedSplinePaths[serialisedIndex].ChildPathIndexes.Length; ++i)
        {
            // Marks the child before recursing into it so the root loop in
            // ConvertSplinePathsSerialisedToSplinePaths skips it.
            mSerialisedSplinePaths[mSerialisedSplinePaths[serialisedIndex].ChildPathIndexes[i]].AlreadyChecked = true;
            path.ChildPaths.Add(CreateSplinePathFromSplinePathSerialised(mSerialisedSplinePaths[serialisedIndex].ChildPathIndexes[i]));
        }

        return path;
    }
}
