/*
 * Defines a movement path as straight segments between a list of transforms, and gives each point
 * a normalised progress from cumulative distance. To get a position or direction for a progress
 * value, the code finds the segment that contains it and interpolates along it. In play mode the
 * point data is built in Awake and refreshed by UpdatePath. Outside play mode it is rebuilt on
 * every section lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathPoint
{
    public Transform Transform;
    /// <summary>
    /// Cumulative distance from the first point, divided by PathLength; the first point has 0.
    /// </summary>
    public float Progress;
    public int Index;

    public Vector3 Position
    {
        get { return Transform.position; }
    }
}

public class PointsPath : MovementPath
{
    public struct PathSection
    {
        public PathPoint mStartPoint;
        public PathPoint mEndPoint;
    }

    public List<Transform> Points = new List<Transform>();
    private PathPoint[] mPathPoints;

    void Awake()
    {
        if (Application.isPlaying)
        {
            GeneratePathPoints();
            UpdatePathPoints();
        }
    }
    
    /// <summary>
    /// Existing PathPoint objects are reused when the count is unchanged, so references held
    /// elsewhere stay current. A change in size allocates a fresh array.
    /// </summary>
    void GeneratePathPoints()
    {
        if (mPathPoints == null || mPathPoints.Length != Points.Count)
            mPathPoints = new PathPoint[Points.Count];

        for (int i = 0; i < Points.Count; i++) {
            PathPoint pp = mPathPoints[i] != null ? mPathPoints[i] : new PathPoint();
            pp.Transform = Points[i];
            pp.Index = i;
            mPathPoints[i] = pp;
        }
    }

    void UpdatePathPoints()
    {
        if (!Application.isPlaying)
            GeneratePathPoints();

        if (mPathPoints == null)
            return;

        float prog = 0.0f;

        // Example: points 3 and then 7 units apart, with PathLength 10, get progress 0, 0.3 and
        // 1.0.
        for (int i = 0; i < Points.Count; i++) {
            PathPoint pp = mPathPoints[i];
            if (i > 0)
                prog += Vector3.Distance(mPathPoints[i - 1].Position, pp.Position) / PathLength;
            pp.Progress = prog;
        }
    }

    public float GetProgressAtPoint(int index)
    {
        return mPathPoints[index].Progress;
    }

    protected override float CalculatePathLength()
    {
        if (Points.Count < 2)
            return 0;

        float length = 0;
        Vector3 lastpos = Points[0].position;

        for (int i = 1; i < Points.Count; i++) {
            length += Vector3.Distance(lastpos, Points[i].position);
            lastpos = Points[i].position;
        }

        return length;
    }

    /// <summary>
    /// Returns the first segment whose end progress is at or above the input. Progress past the
    /// last point falls back to the final segment, and that fallback needs at least two points.
    /// </summary>
    public PathSection GetPathSection(float progress)
    {
        if (!Application.isPlaying) {
            GeneratePathPoints();
            UpdatePathPoints();
        }
        
        for (int i = 0; i < mPathPoints.Length - 1; i++) {
            if (progress <= mPathPoints[i + 1].Progress) {
                return new PathSection
                {
                    mStartPoint = mPathPoints[i],
                    mEndPoint = mPathPoints[i + 1]
                };
            }
        }

        int num = mPathPoints.Length - 1;
        return new PathSection
        {
            mStartPoint = mPathPoints[num - 1],
            mEndPoint = mPathPoints[num]
        };
    }

    public override Vector3 GetPoint(float progress)
    {
        PathSection sect = GetPathSection(progress);
        // Remaps progress to 0..1 within the segment: progress 0.5 on a segment from 0.3 to 1.0
        // gives about 0.286. Vector3.Lerp clamps this value, so progress outside the path stays at
        // its ends.
        float p = (progress - sect.mStartPoint.Progress) / (sect.mEndPoint.Progress - sect.mStartPoint.Progress);
        return Vector3.Lerp(sect.mStartPoint.Position, sect.mEndPoint.Position, p);
    }

    public override Vector3 GetDirection(float progress)
    {
        PathSection sect = GetPathSection(progress);
        return (sect.mEndPoint.Position - sect.mStartPoint.Position).normalized;
    }

    public int GetIndex(float progress)
    {
        return GetPathSection(progress).mStartPoint.Index;
    }

    /// <summary>
    /// Checks every segment and keeps the nearest candidate by squared distance, which ranks the
    /// same as true distance. With a single point the loop is skipped and that point is returned.
    /// </summary>
    public Vector3 ClampPositionToPath(Vector3 position)
    {
        float mindist = float.MaxValue;
        Vector3 closest = mPathPoints[0].Position;

        for (int i = 0; i < mPathPoints.Length - 1; i++) {
            Vector3 closestonseg = Intersection.ClosestPositionOnLine(mPathPoints[i].Position, mPathPoints[i + 1].Position, position);
            float dist = Vector3Extensions.SquareDistance(closestonseg, position);

            if (dist < mindist) {
                mindist = dist;
                closest = closestonseg;
            }
        }

        return closest;
    }

    /// <summary>
    /// Progress values depend on PathLength, so they are recomputed after the base update.
    /// </summary>
    public override void UpdatePath()
    {
        base.UpdatePath();
        UpdatePathPoints();
    }

    public override bool IsValid()
    {
        return mPathPoints != null && mPathPoints.Length > 0;
    }
}
