/*
 * Picks one of two or three given values with equal odds, and produces random unit vectors within
 * an angular sector around a direction.
 */
using UnityEngine;

public static class RandomUtils
{
    public static T Select<T>( T a, T b )
    {
        // The int overload of Random.Range excludes its maximum, so this yields only 0 or 1. The
        // default label only satisfies the compiler's return check.
        switch( Random.Range( 0, 2 ) )
        {
            default:
            case 0:
                return a;
            case 1:
                return b;
        }
    }

    public static T Select<T>( T a, T b, T c )
    {
        switch( Random.Range( 0, 3 ) )
        {
            default:
            case 0:
                return a;
            case 1:
                return b;
            case 2:
                return c;
        }
    }

    public static Vector2 InsideUnitCircleSector( float angle, Vector2 direction, float minRadius = 0.0f )
    {
        // The radius is drawn uniformly between the clamped minimum and 1.
        minRadius = Mathf.Clamp01( minRadius );
        return AlongUnitCircleSector( angle, direction ) * Random.Range( minRadius, 1.0f );
    }

    public static Vector2 AlongUnitCircleSector( float angle, Vector2 direction )
    {
        // Only the direction's angle is used, so it need not be normalised. Example: angle 90 and
        // direction (1,0) pick between -45 and +45 degrees.
        float defaultAngle = Mathf.Atan2( direction.y, direction.x );
        float minAngleRadians = (angle / 2.0f) * Mathf.Deg2Rad;
        float angleRadians = Random.Range( defaultAngle - minAngleRadians, defaultAngle + minAngleRadians );

        return new Vector2( Mathf.Cos( angleRadians ), Mathf.Sin( angleRadians ) );
    }
}
