/*
 * Replaces the common UnityEngine.Debug calls with empty stubs marked Conditional on a symbol
 * named NeverDefine, so unless a compilation defines that symbol the compiler drops every call
 * site, including evaluation of its arguments. Because the class sits in the global namespace,
 * code in the global namespace that writes Debug.Log with only a file-level using UnityEngine
 * binds to this class, not Unity's. The draw, break and assert calls are stubbed the same way.
 */
using UnityEngine;
using System;
using System.Diagnostics;

public class Debug
{
    /// <summary>
    /// Plain static flag, false by default; nothing in this class reads or writes it, and fields
    /// cannot be Conditional, so uses of it stay compiled.
    /// </summary>
    public static bool isDebugBuild;
    /// <summary>
    /// Conditional acts where a method is called: callers compiled without NeverDefine emit no
    /// call, so side effects in the arguments, such as string building or method calls passed as
    /// message, also never run.
    /// </summary>
    [Conditional( "NeverDefine" )]
    public static void Log( object message )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void Log( object message, UnityEngine.Object context )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void LogFormat( string format, params object[ ] args )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void LogFormat( UnityEngine.Object context, string format, params object[ ] args )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void LogAssertion( object message, UnityEngine.Object context )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void LogAssertion( object message )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void LogAssertionFormat( UnityEngine.Object context, string format, params object[ ] args )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void LogAssertionFormat( string format, params object[ ] args )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void LogError( object message )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void LogError( object message, UnityEngine.Object context )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void LogErrorFormat( string format, params object[ ] args )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void LogErrorFormat( UnityEngine.Object context, string format, params object[ ] args )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void LogException( Exception exception )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void LogException( Exception exception, UnityEngine.Object context )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void LogWarning( object message )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void LogWarning( object message, UnityEngine.Object context )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void LogWarningFormat( string format, params object[ ] args )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void LogWarningFormat( UnityEngine.Object context, string format, params object[ ] args )
    {
    }

    /// <summary>
    /// Color? lets callers omit the colour; default( Color? ) is null, and the call is stripped the
    /// same way.
    /// </summary>
    [Conditional( "NeverDefine" )]
    public static void DrawLine( Vector3 start, Vector3 end, Color? color = default( Color? ), float duration = 0.0f, bool depthTest = true )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void Break( )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void DebugBreak( )
    {
    }

    /// <summary>
    /// Assert calls are removed too, so a false condition is never reported and the condition
    /// expression itself is not evaluated.
    /// </summary>
    [Conditional( "NeverDefine" )]
    public static void Assert( bool condition )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void Assert( bool condition, object message )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void AssertFormat( bool condition, string format, params object[ ] args )
    {
    }

    [Conditional( "NeverDefine" )]
    public static void AssertFormat( bool condition, UnityEngine.Object context, string format, params object[ ] args )
    {
    }

    [System.Diagnostics.Conditional( "NeverDefine" )]
    public static void DrawRay( Vector3 start, Vector3 dir )
    {
    }
    [System.Diagnostics.Conditional( "NeverDefine" )]
    public static void DrawRay( Vector3 start, Vector3 dir, UnityEngine.Color color )
    {
    }
    [System.Diagnostics.Conditional( "NeverDefine" )]
    public static void DrawRay( Vector3 start, Vector3 dir, UnityEngine.Color color, float duration )
    {
    }
}
