/*
 * Three collision callbacks, each gated by its own DevBool toggle, read the contact points of the
 * collision; with the defaults only enter events pass the gate.
 */
using UnityEngine;

/**
 * Small script to toggle logging collision events on
 */
public class DebugCollision : EditorOnlyMonoBehaviour
{
    /// <summary>
    /// Defaults are enter on, stay and exit off; stay is called on every physics step while bodies
    /// touch, so it is the busiest.
    /// </summary>
    public DevBool IsLoggingEnter = DevBool.True;
    public DevBool IsLoggingStay = DevBool.False;
    public DevBool IsLoggingExit = DevBool.False;

    void OnCollisionEnter( Collision collision )
    {
        if( IsLoggingEnter == false )
        {
            return;
        }

        // Length is read once before the loop so the loop bound stays fixed.
        int contactCount = collision.contacts.Length;

        for( int i = 0; i < contactCount; ++i )
        {
            var contactPoint = collision.contacts[ i ];
        }
    }

    void OnCollisionStay( Collision collision )
    {
        if( IsLoggingStay == false )
        {
            return;
        }

        int contactCount = collision.contacts.Length;

        for( int i = 0; i < contactCount; ++i )
        {
            var contactPoint = collision.contacts[ i ];
        }
    }

    void OnCollisionExit( Collision collision )
    {
        if( IsLoggingExit == false )
        {
            return;
        }

        int contactCount = collision.contacts.Length;

        for( int i = 0; i < contactCount; ++i )
        {
            var contactPoint = collision.contacts[ i ];
        }
    }

}
