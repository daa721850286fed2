/*
 * Runs a sphere cast in two stages. First it checks that a slightly shrunken sphere fits at the
 * start position, retrying with a smaller backup radius if the first overlaps. Only then does it
 * sweep a sphere along the cast direction. Callers fill in parameters with Setup, call Run, then
 * read Outcome, ResultHitInfoSphereCast and ResultDistanceFromContactPoint. One instance holds
 * only the latest inputs and results, so it can be reused each frame.
 */
using UnityEngine;

public class PhysicsSphereCast
{
    public enum Outcomes
    {
        NoCollision,
        CollisionBeforeCastStarted,
        CollisionDuringCast,
    }

    public Outcomes Outcome;

    public RaycastHit ResultHitInfoSphereCast;
    public float ResultDistanceFromContactPoint;

    private Vector3 mStartPosition;
    private float mRadiusSphereTrue;
    private float mRadiusSkinStaticFirst;
    private float mRadiusSkinStaticBackup;
    private float mRadiusSkinStaticToCast;
    private Vector3 mCastDirection;
    private float mCastLength;
    private LayerMask mLayerMask;

    private const float staticToCastSphereTinyRadiusSkin = 0.001f;

    private bool mDevIsDrawingContactPointsEnabled;
    private bool mDevIsDrawingSphereCastEnabled;
    private bool mDevIsLoggingEnabled;
    private float mDrawTimedDuration;

    // stupid c# garbage collector needs a *copy* constructor
    public static void CopySC(PhysicsSphereCast source, PhysicsSphereCast destination)
    {
        // Only the setup inputs are copied; the destination's outcome, hit data and debug settings
        // are left as they were.
        destination.mStartPosition = source.mStartPosition;
        destination.mRadiusSphereTrue = source.mRadiusSphereTrue;
        destination.mRadiusSkinStaticFirst = source.mRadiusSkinStaticFirst;
        destination.mRadiusSkinStaticBackup = source.mRadiusSkinStaticBackup;
        destination.mRadiusSkinStaticToCast = source.mRadiusSkinStaticToCast;
        destination.mCastDirection = source.mCastDirection;
        destination.mCastLength = source.mCastLength;
        destination.mLayerMask = source.mLayerMask;
    }

    public void LogAll()
    { }

    public void Setup(
        Vector3 startPosition,
        float radius,
        float radiusSkinStaticFirst,
        float radiusSkinStaticBackup,
        float radiusSkinStaticToCast,
        Vector3 castDirection,
        float castLength,
        LayerMask layerMask)
    {
        mStartPosition = startPosition;
        mRadiusSphereTrue = radius;
        mRadiusSkinStaticFirst = radiusSkinStaticFirst;
        mRadiusSkinStaticBackup = radiusSkinStaticBackup;
        mRadiusSkinStaticToCast = radiusSkinStaticToCast;
        mCastDirection = castDirection;
        mCastLength = castLength;
        mLayerMask = layerMask;
    }

    public void SetDebug(bool isDrawingSphereCastEnabled, bool isDrawingContactPointsEnabled, bool isLoggingEnabled, float drawTimedDuration)
    {
        mDevIsDrawingSphereCastEnabled = isDrawingSphereCastEnabled;
        mDevIsDrawingContactPointsEnabled = isDrawingContactPointsEnabled;
        mDevIsLoggingEnabled = isLoggingEnabled;
        mDrawTimedDuration = drawTimedDuration;
    }

    /// <summary>
    /// When Run ends with CollisionBeforeCastStarted, ResultHitInfoSphereCast keeps whatever the
    /// previous run stored, and ResultDistanceFromContactPoint is zero.
    /// </summary>
    public void Run()
    {
        ResultDistanceFromContactPoint = 0.0f;

        // Setup: calculate physics sphere for cast start point.
        float radiusPhysics = mRadiusSphereTrue - mRadiusSkinStaticFirst;

        // First test: static physics sphere valid at cast start?
        bool doesStaticStartHitAnything = Physics.CheckSphere(mStartPosition, radiusPhysics, (int)mLayerMask);

        // For example, with radius 0.5 and first skin 0.002, the start check uses 0.498. If that
        // overlaps and the backup skin is 0.1, the retry uses 0.4.
        if (doesStaticStartHitAnything)
        {
            // Failed first test: check second test before giving up
            radiusPhysics = mRadiusSphereTrue - mRadiusSkinStaticBackup;
            doesStaticStartHitAnything = Physics.CheckSphere(mStartPosition, radiusPhysics, (int)mLayerMask);
        }

        if (doesStaticStartHitAnything)
        {
            // Failed second test: static physics sphere invalid at cast start.
            Outcome = Outcomes.CollisionBeforeCastStarted;
            return;
        }

        // Test: sphere cast.
        radiusPhysics -= mRadiusSkinStaticToCast;
        // The cast radius is whichever start radius passed, shrunk again by the cast skin. With
        // radius 0.5, first skin 0.002 and cast skin 0.00001, it is 0.49799.
        bool isHit = Physics.SphereCast(mStartPosition, radiusPhysics, mCastDirection, out ResultHitInfoSphereCast, mCastLength, (int)mLayerMask);
        Outcome = isHit ? Outcomes.CollisionDuringCast : Outcomes.NoCollision;

        if (isHit)
        {
            // This measures from the contact point to the point at the true radius on the line
            // from the start position toward the contact. For example, a start at the origin, a
            // contact at (0, -0.7, 0) and radius 0.5 give (0, -0.5, 0), so the distance is 0.2.
            Vector3 contactPoint = ResultHitInfoSphereCast.point;
            Vector3 vectorCenterToContactPoint = contactPoint - mStartPosition;
            Vector3 physicsSphereCastCenter = mStartPosition + vectorCenterToContactPoint.normalized * mRadiusSphereTrue;
            ResultDistanceFromContactPoint = (contactPoint - physicsSphereCastCenter).magnitude;
        }
    }
}
