/*
 * Turns this transform's forward toward an offset target, re-aiming only once every Delay seconds
 * and blending toward the new aim in LateUpdate between re-aims. Each aim is clamped to
 * MaxAngleChangeDegrees away from the forward captured in Awake. The difference between this
 * transform's forward and CharacterRoot's forward is added to both ends of every blend.
 */
using UnityEngine; 

public class EyeLookAtDefault : MonoBehaviour
{
    public float Delay                  = 1.0f;
    public float BlendSpeed             = 2.0f;
    public float MaxAngleChangeDegrees  = 360.0f;
    public Transform LookAtTarget;
    public Transform CharacterRoot;
    public Vector3 LookatOffset;

    /// <summary>
    /// Forward captured in Awake; the angle clamp measures from this, not from the current aim.
    /// </summary>
    private Vector3 mInitialForward;
    private float   mMaxAngleChangeRadians;

	private Vector3 mDirection        = Vector3.zero;
    private Vector3 mFromForwardV     = Vector3.zero;
    private float   mElapsedTime;

    private void Awake()
    {
        mInitialForward = transform.forward;
        mDirection = mInitialForward;
        mFromForwardV = mDirection;

        // Cached once here; the clamp below rotates by this cached radian amount.
        mMaxAngleChangeRadians = MaxAngleChangeDegrees * Mathf.Deg2Rad;
    }

    private void LateUpdate()
    {
        if ( !LookAtTarget )
        {
            return;
        }

        // CharacterRoot is read without a check, so it must be assigned whenever LookAtTarget is.
        Vector3 aCharacterForwardDirection = transform.forward - CharacterRoot.transform.forward;

        if ( mElapsedTime >= Delay )
        {
            mFromForwardV = mDirection + aCharacterForwardDirection;

            Vector3 aLookAtPosition = LookAtTarget.position + LookatOffset;
            Vector3 aDirection     = Vector3.Normalize( aLookAtPosition - transform.position );
            float aAngle            = Vector3.Angle( aDirection, mInitialForward );

            // Don't spin all the way around
            if ( aAngle > MaxAngleChangeDegrees )
            {
                // Places the aim exactly MaxAngleChangeDegrees from the initial forward.
                // Vector3.Angle tops out at 180, so the default of 360 never reaches this branch.
                aDirection = Vector3.RotateTowards( mInitialForward, aDirection, mMaxAngleChangeRadians, 0.0f );
            }

            mDirection     = aDirection;
            mElapsedTime   = 0.0f;
        }

        // Lerp clamps its factor to 1, so with BlendSpeed 2 and Delay 1 the blend finishes 0.5 s
        // after a re-aim and then holds until the next one.
        mElapsedTime += Time.deltaTime;

        // Prevent adding Character Forward Velocity
        transform.forward = Vector3.Lerp(   mFromForwardV
                                          , mDirection + aCharacterForwardDirection
                                          , BlendSpeed * ( mElapsedTime / Delay ) );
    }
}
