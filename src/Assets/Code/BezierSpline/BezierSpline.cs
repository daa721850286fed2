using System;

using UnityEngine;

public class BezierSpline : MonoBehaviour
{
    [Serializable]
    public struct ClosestPointOnBezierParams
    {
        public float StartTime;
        public float EndTime;
        public int NumberOfPasses;
        public int NumberOfStepsFirstPass;
        public int NumberOfStepsSubsequentPasses;
        public float InitalDelta;
        public float DeltaRefineMultiplier;
    }

    private const int LengthSamplesPerCurve = 32;

    [SerializeField] protected Vector3[] mPoints = new Vector3[0];

    private float[] mArcLengths;
    private bool mArcLengthsDirty = true;

    public int ControlPointCount => mPoints.Length;

    public int CurveCount => mPoints.Length < 4 ? 0 : (mPoints.Length - 1) / 3;

    public Vector3 GetControlPoint(int index)
    {
        return mPoints[index];
    }

    public void SetControlPoint(int index, Vector3 point)
    {
        mPoints[index] = point;
        mArcLengthsDirty = true;
    }

    public void SetControlPointX(int index, float x)
    {
        mPoints[index].x = x;
        mArcLengthsDirty = true;
    }

    public void SetControlPointY(int index, float y)
    {
        mPoints[index].y = y;
        mArcLengthsDirty = true;
    }

    public Vector3 GetPoint(float t)
    {
        int i = GetCurveStartIndex(ref t);
        return transform.TransformPoint(GetCubicPoint(mPoints[i], mPoints[i + 1], mPoints[i + 2], mPoints[i + 3], t));
    }

    private Vector3 GetVelocity(float t)
    {
        int i = GetCurveStartIndex(ref t);
        return transform.TransformPoint(GetCubicFirstDerivative(mPoints[i], mPoints[i + 1], mPoints[i + 2], mPoints[i + 3], t)) - transform.position;
    }

    public Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    public float GetApproximatedLength()
    {
        UpdateArcLengths();
        return mArcLengths.Length == 0 ? 0.0f : mArcLengths[mArcLengths.Length - 1];
    }

    public float GetLinearTForProgress(float progress)
    {
        UpdateArcLengths();

        int samples = mArcLengths.Length - 1;
        if (samples <= 0) return Mathf.Clamp01(progress);

        float totalLength = mArcLengths[samples];
        if (totalLength <= 0.0f) return Mathf.Clamp01(progress);

        float targetLength = Mathf.Clamp01(progress) * totalLength;

        int low = 0;
        int high = samples;
        while (high - low > 1)
        {
            int mid = (low + high) / 2;
            if (mArcLengths[mid] < targetLength) low = mid;
            else high = mid;
        }

        float segmentLength = mArcLengths[high] - mArcLengths[low];
        float segmentFraction = segmentLength > 0.0f ? (targetLength - mArcLengths[low]) / segmentLength : 0.0f;
        return (low + segmentFraction) / samples;
    }

    public float GetClosestTimeToWorldPoint(Vector3 worldPoint, ClosestPointOnBezierParams closestParams)
    {
        float startTime = Mathf.Clamp01(Mathf.Min(closestParams.StartTime, closestParams.EndTime));
        float endTime = Mathf.Clamp01(Mathf.Max(closestParams.StartTime, closestParams.EndTime));

        int firstSteps = Mathf.Max(closestParams.NumberOfStepsFirstPass, 1);
        float bestTime = startTime;
        float bestSqrDistance = float.MaxValue;

        for (int step = 0; step <= firstSteps; ++step)
        {
            float time = Mathf.Lerp(startTime, endTime, (float)step / firstSteps);
            float sqrDistance = (GetPoint(time) - worldPoint).sqrMagnitude;
            if (sqrDistance < bestSqrDistance)
            {
                bestSqrDistance = sqrDistance;
                bestTime = time;
            }
        }

        float delta = closestParams.InitalDelta;
        for (int pass = 1; pass < closestParams.NumberOfPasses; ++pass)
        {
            float centreTime = bestTime;
            for (int step = -closestParams.NumberOfStepsSubsequentPasses; step <= closestParams.NumberOfStepsSubsequentPasses; ++step)
            {
                float time = Mathf.Clamp(centreTime + step * delta, startTime, endTime);
                float sqrDistance = (GetPoint(time) - worldPoint).sqrMagnitude;
                if (sqrDistance < bestSqrDistance)
                {
                    bestSqrDistance = sqrDistance;
                    bestTime = time;
                }
            }

            delta *= closestParams.DeltaRefineMultiplier;
        }

        return bestTime;
    }

    public Vector3 GetClosestPointToWorldPoint(Vector3 worldPoint, ClosestPointOnBezierParams closestParams)
    {
        return GetPoint(GetClosestTimeToWorldPoint(worldPoint, closestParams));
    }

    public virtual void AddCurveAfter(int index)
    {
        Vector3 anchor = mPoints[index];
        Vector3 direction = index > 0 ? anchor - mPoints[index - 1] : mPoints[index + 1] - anchor;
        if (direction == Vector3.zero) direction = Vector3.right;

        Vector3 offset = direction * 3.0f;

        Vector3[] points = new Vector3[mPoints.Length + 3];
        Array.Copy(mPoints, 0, points, 0, index + 1);
        points[index + 1] = anchor + direction;
        points[index + 2] = anchor + direction * 2.0f;
        points[index + 3] = anchor + offset;
        for (int i = index + 1; i < mPoints.Length; ++i)
        {
            points[i + 3] = mPoints[i] + offset;
        }

        mPoints = points;
        mArcLengthsDirty = true;
    }

    public virtual void AddPointImmediatelyAfter(int index)
    {
        if (index + 3 >= mPoints.Length)
        {
            AddCurveAfter(index);
            return;
        }

        Vector3 p0 = mPoints[index];
        Vector3 p1 = mPoints[index + 1];
        Vector3 p2 = mPoints[index + 2];
        Vector3 p3 = mPoints[index + 3];

        Vector3 q0 = (p0 + p1) * 0.5f;
        Vector3 q1 = (p1 + p2) * 0.5f;
        Vector3 q2 = (p2 + p3) * 0.5f;
        Vector3 r0 = (q0 + q1) * 0.5f;
        Vector3 r1 = (q1 + q2) * 0.5f;
        Vector3 split = (r0 + r1) * 0.5f;

        Vector3[] points = new Vector3[mPoints.Length + 3];
        Array.Copy(mPoints, 0, points, 0, index + 1);
        points[index + 1] = q0;
        points[index + 2] = r0;
        points[index + 3] = split;
        points[index + 4] = r1;
        points[index + 5] = q2;
        Array.Copy(mPoints, index + 3, points, index + 6, mPoints.Length - (index + 3));

        mPoints = points;
        mArcLengthsDirty = true;
    }

    public virtual void Reset()
    {
        mPoints = new Vector3[]
        {
            new Vector3(1.0f, 0.0f, 0.0f),
            new Vector3(2.0f, 0.0f, 0.0f),
            new Vector3(3.0f, 0.0f, 0.0f),
            new Vector3(4.0f, 0.0f, 0.0f)
        };
        mArcLengthsDirty = true;
    }

    private int GetCurveStartIndex(ref float t)
    {
        int curveCount = CurveCount;
        if (curveCount == 0)
        {
            throw new InvalidOperationException("BezierSpline '" + name + "' needs at least 4 control points");
        }

        t = Mathf.Clamp01(t);
        if (t >= 1.0f)
        {
            t = 1.0f;
            return mPoints.Length - 4;
        }

        t *= curveCount;
        int curve = (int)t;
        t -= curve;
        return curve * 3;
    }

    private void UpdateArcLengths()
    {
        if (!mArcLengthsDirty && mArcLengths != null) return;

        int samples = CurveCount * LengthSamplesPerCurve;
        mArcLengths = new float[samples + 1];
        if (samples > 0)
        {
            Vector3 previous = GetPoint(0.0f);
            for (int i = 1; i <= samples; ++i)
            {
                Vector3 point = GetPoint((float)i / samples);
                mArcLengths[i] = mArcLengths[i - 1] + Vector3.Distance(previous, point);
                previous = point;
            }
        }

        mArcLengthsDirty = false;
    }

    private static Vector3 GetCubicPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float oneMinusT = 1.0f - t;
        return oneMinusT * oneMinusT * oneMinusT * p0
            + 3.0f * oneMinusT * oneMinusT * t * p1
            + 3.0f * oneMinusT * t * t * p2
            + t * t * t * p3;
    }

    private static Vector3 GetCubicFirstDerivative(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float oneMinusT = 1.0f - t;
        return 3.0f * oneMinusT * oneMinusT * (p1 - p0)
            + 6.0f * oneMinusT * t * (p2 - p1)
            + 3.0f * t * t * (p3 - p2);
    }
}
