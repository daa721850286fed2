/*
 * Exposes a Bezier spline on the same object as a movement path. In Linear mode a progress value
 * is first converted by the spline's GetLinearTForProgress. In Default mode it is used directly as
 * the curve parameter.
 */
using UnityEngine;

[RequireComponent(typeof(BezierSpline))]
public class SplinePath : MovementPath
{
    public enum MovementType {
        Default,
        Linear
    }

    public MovementType Movement;

    private BezierSpline mSpline;

    public BezierSpline Spline
    {
        get { return mSpline; }
    }
    
    void Awake()
    {
        mSpline = GetComponent<BezierSpline>();
    }

    public override Vector3 GetPoint(float progress)
    {
        CacheSpline();

        if (Movement == MovementType.Linear) {
            progress = mSpline.GetLinearTForProgress(progress);
        }
        
        return mSpline.GetPoint(progress);
    }

    public override Vector3 GetDirection(float progress)
    {
        CacheSpline();

        if (Movement == MovementType.Linear) {
            progress = mSpline.GetLinearTForProgress(progress);
        }

        return mSpline.GetDirection(progress);
    }

    protected override float CalculatePathLength()
    {
        CacheSpline();
        return mSpline.GetApproximatedLength();
    }

    /// <summary>
    /// Fetches the spline lazily, so the overrides still work when they are called before Awake has
    /// run.
    /// </summary>
    void CacheSpline()
    {
        if (!mSpline)
            mSpline = GetComponent<BezierSpline>();
    }

    public override bool IsValid()
    {
        return mSpline != null && mSpline.ControlPointCount > 0;
    }
}
