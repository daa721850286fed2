/*
 * Each frame, drives a PhysicsSphereCast straight down from this object's position using the
 * inspector values, so the latest result can be read through GetPhysicsSphereCast.
 */
using UnityEngine;

public class PhysicsSphereCastTest : MonoBehaviour
{
    [Header("Debug Log Parameters")]
    public bool DevIsLoggingEnabled;

    [Header("Cast Debug Parameters")]
    public bool IsSphereCastDrawingSphereCastEnabled;
    public bool IsSphereCastDrawingContactPointsEnabled;
    public bool IsSphereCastLoggingEnabled;
    public float DrawTimedDuration = 0.0001f;

    [Header("Cast Parameters")]
    public float CastRadius = 0.5f;
    /// <summary>
    /// The skins are subtracted from CastRadius. With the defaults, the start checks use 0.498 and
    /// then 0.4.
    /// </summary>
    public float PhysicsSphereRadiusSkinFirst = 0.002f;
    public float PhysicsSphereRadiusSkinBackup = 0.100f;
    public float PhysicsSphereRadiusStaticToCastSkin = 0.000010f;
    public LayerMask LayerMaskHits;
    public float CastLength = 0.5f;

    [System.NonSerialized]
    private PhysicsSphereCast mSphereCast;

    private void Start()
    {
        // The cast is created in Start, so GetPhysicsSphereCast returns null before Start has run.
        mSphereCast = new PhysicsSphereCast();
    }

    private void Update()
    {
        mSphereCast.SetDebug(IsSphereCastDrawingSphereCastEnabled, IsSphereCastDrawingContactPointsEnabled, IsSphereCastLoggingEnabled, DrawTimedDuration);
        // Setup is repeated on every Update, so inspector edits and movement take effect on the
        // next cast.
        mSphereCast.Setup(
            transform.position,
            CastRadius,
            PhysicsSphereRadiusSkinFirst,
            PhysicsSphereRadiusSkinBackup,
            PhysicsSphereRadiusStaticToCastSkin,
            Vector3.down,
            CastLength,
            LayerMaskHits);
        mSphereCast.Run();
    }

    public PhysicsSphereCast GetPhysicsSphereCast()
    {
        return mSphereCast;
    }
}
