/*
 * Computes launch velocities for a projectile and evaluates its velocity and position at a given
 * elapsed time. The callers pass a ProjectileParams whose velocity is constant except for the
 * vertical axis, where gravity only starts acting once IgnoreGravityDuration has passed;
 * UseGravity and GetGravityActiveDuration apply that rule the same way everywhere. BounceOff
 * reflects the motion at a contact and writes the new direction back into the params by ref.
 * ClampXZVelocity keeps successive sampled points from moving backwards horizontally.
 */
using UnityEngine;

public class ProjectileUtils
{
    public static Vector2 GetInitialVelocity2D( Vector3 initPos, Vector3 endPos, float gravity, float angle )
    {
        float dx = endPos.x - initPos.x;
        float dy = initPos.y - endPos.y;

        // Angle is in radians. Example: start (0,0), end (10,0), angle PI/4, gravity 9.8 gives dx
        // 10, dy 0, tan 1, time sqrt(10/4.9) ≈ 1.43, speed 10/(0.707*1.43) ≈ 9.9, so the result is
        // about (7.0, 7.0). The Abs keeps the square root defined when the bracket is negative.
        float time = Mathf.Sqrt( Mathf.Abs( (dy + dx * Mathf.Tan( angle )) / (0.5f * gravity) ) );
        float velocity = dx / ( Mathf.Cos( angle ) * time );

        return new Vector2( velocity * Mathf.Cos( angle ), velocity * Mathf.Sin( angle ) );
    }

    public static Vector3 GetInitialVelocity3D( Vector3 initPos, Vector3 endPos, float gravity, float height )
    {
        float dy = endPos.y - initPos.y;
        Vector3 dxz = new Vector3( endPos.x - initPos.x, 0.0f, endPos.z - initPos.z );

        // The flight is split into rising height above the start and falling from that apex to the
        // end height. Example: height 2, gravity 9.8, dy 0 gives 0.639 s up and 0.639 s down, so
        // 1.278 s in total.
        float timeUp = Mathf.Sqrt( Mathf.Abs( (2.0f * height) / gravity ) );
        float timeDown = Mathf.Sqrt( Mathf.Abs( (2.0f * (dy - height)) / gravity ) );
        float time = timeUp + timeDown;

        // The vertical speed needed to reach the apex, sqrt(2*g*h), is 6.26 for the example above.
        // Its sign follows gravity, so a negative gravity launches downward.
        Vector3 a = Vector3.up * Mathf.Sqrt( Mathf.Abs( 2.0f * gravity * height ) );
        Vector3 b = dxz / time;

        return b + (a * Mathf.Sign( gravity ));
    }

    public static Vector3 GetVelocity( ProjectileParams pparams, float elapsedTime )
    {
        // Vertical speed loses gravity only for the time after IgnoreGravityDuration. Example:
        // ignore 0.5 s, elapsed 1.5 s, gravity 10, initial Vy 5 gives Vy = 5 - 10*1 = -5.
        float gravity = UseGravity( pparams, elapsedTime ) ? pparams.Gravity : 0.0f;
        float gravityActiveTime = GetGravityActiveDuration( pparams, elapsedTime );
        float Vx = pparams.InitialVelocity.x;
        float Vz = pparams.InitialVelocity.z;
        float Vy = pparams.InitialVelocity.y - gravity * gravityActiveTime;

        return new Vector3( Vx, Vy, Vz );
    }

    public static Vector3 GetPoint( ProjectileParams pparams, Vector3 initPos, float elapsedTime )
    {
        float gravity = UseGravity( pparams, elapsedTime ) ? pparams.Gravity : 0.0f;
        float gravityActiveTime = GetGravityActiveDuration( pparams, elapsedTime );
        // Horizontal and initial-velocity terms use the full elapsed time, but the gravity drop
        // uses only the active time. A positive gravity pulls y down.
        float xDisplacement = pparams.InitialVelocity.x * elapsedTime;
        float zDisplacement = pparams.InitialVelocity.z * elapsedTime;
        float yDisplacement = (pparams.InitialVelocity.y * elapsedTime) - (gravity * gravityActiveTime * gravityActiveTime * 0.5f);

        float offsetX = 0.0f;
        float offsetY = 0.0f;

        float x = (initPos.x + (xDisplacement - offsetX));
        float z = (initPos.z + (zDisplacement - offsetY));
        float y = (initPos.y + yDisplacement);

        return new Vector3( x, y, z );
    }

    public static Vector3 ClampXZVelocity( ProjectileParams pparams, Vector3 lastPoint, Vector3 newPoint )
    {
        // Any axis that would step against the sign of the initial velocity on that axis is held
        // at the last point. An axis with zero initial velocity is left free.
        if( (pparams.InitialVelocity.x > 0.0f && newPoint.x < lastPoint.x) || (pparams.InitialVelocity.x < 0.0f && newPoint.x > lastPoint.x) )
        {
            newPoint.x = lastPoint.x;
        }

        if( (pparams.InitialVelocity.z > 0.0f && newPoint.z < lastPoint.z) || (pparams.InitialVelocity.z < 0.0f && newPoint.z > lastPoint.z) )
        {
            newPoint.z = lastPoint.z;
        }

        return newPoint;
    }

    /// <summary>
    /// Reflects the current velocity about hitNormal, then back-solves a launch point and launch
    /// velocity. A projectile started from there reaches hitPoint at elapsedTime moving with the
    /// reflected velocity, so the caller can keep its clock running. The method returns the launch
    /// point and writes the launch velocity, scaled by velocityMultiplier and divided by
    /// pparams.Speed, into pparams.InitialDirection.
    /// </summary>
    public static Vector3 BounceOff( ref ProjectileParams pparams, float elapsedTime, Vector3 hitPoint, Vector3 hitNormal, float velocityMultiplier = 1.0f )
    {
        float gravity = UseGravity( pparams, elapsedTime ) ? pparams.Gravity : 0.0f;
        float gravityActiveTime = GetGravityActiveDuration( pparams, elapsedTime );

        Vector3 oldVelocity = GetVelocity( pparams, elapsedTime );
        Vector3 newVelocity = Vector3.Reflect( oldVelocity, hitNormal );

        Vector3 oldIntersect = hitPoint;
        oldIntersect.Set( oldIntersect.x, 0.0f, oldIntersect.z );
        float oldIntersectY = hitPoint.y;

        Vector3 newVelocityFlat = newVelocity;
        newVelocityFlat.Set( newVelocityFlat.x, 0.0f, newVelocityFlat.z );
        float newVelocityY = newVelocity.y;

        // The horizontal launch point is hitPoint moved back along the reflected flat velocity for
        // the whole elapsed time.
        Vector3 newIntersectFlat = oldIntersect - (newVelocityFlat * elapsedTime);
        // Adds back the speed gravity would remove over the active time, giving the vertical speed
        // needed at launch.
        float newIntersectY = newVelocityY - (-gravity * gravityActiveTime);
        // The launch height is the hit height minus elapsed time times the average of the launch
        // and reflected vertical speeds.
        float newIntersectYImpact = oldIntersectY - (0.5f * elapsedTime * (newVelocityY + newIntersectY));

        newIntersectFlat.Set( newIntersectFlat.x, newIntersectYImpact, newIntersectFlat.z );
        newVelocityFlat.Set( newVelocityFlat.x, newIntersectY, newVelocityFlat.z );

        newVelocityFlat *= velocityMultiplier;
        pparams.InitialDirection = newVelocityFlat / pparams.Speed;

        return newIntersectFlat;
    }

    private static bool UseGravity( ProjectileParams pparams, float elapsedTime )
    {
        // At exactly IgnoreGravityDuration gravity counts as on, but the active duration computed
        // from it is still zero.
        return elapsedTime >= pparams.IgnoreGravityDuration;
    }

    private static float GetGravityActiveDuration( ProjectileParams pparams, float elapsedTime )
    {
        return UseGravity( pparams, elapsedTime ) ? elapsedTime - pparams.IgnoreGravityDuration : 0.0f;
    }
}
