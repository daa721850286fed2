// For help with understanding conditional methods (used extensively in this class)
// Refer to https://msdn.microsoft.com/en-us/library/4xssyw96(v=vs.90).aspx

using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// MonoBehaviour that, once its Start runs, stays alive across scene loads and hears every Unity
/// log message; its static warn and pause entry points build assertion messages that carry the
/// caller's location and the context object's name and path.
/// </summary>
public class DevAssert : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares it and reads it on each logged warning or error; it is
    /// false by default and matters only while DebugPrint.exists is also true.
    /// </summary>
    public static bool VerbosePrintToScreen = false;

    /// <summary>
    /// Keeps this object across scene loads, so the log subscription made on the next line outlives
    /// the scene that created it.
    /// </summary>
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        Application.logMessageReceived += LogMessageCallback;
    }

    /// <summary>
    /// Removes the handler added in Start, so the static Application.logMessageReceived event stops
    /// calling into a destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        Application.logMessageReceived -= LogMessageCallback;
    }

    /// <summary>
    /// Matches the Application.LogCallback signature and runs for every log message; only error,
    /// assert, warning and exception types enter the stack trace handling, while plain Log messages
    /// fall through the switch.
    /// </summary>
    private void LogMessageCallback(string logString, string stackTrace, LogType type)
    {
        if (TestHelpers.TestsRunning)
        {
            // Ignore Debug.log calls when tests are running.
            return;
        }

        switch (type)
        {
            case LogType.Error:
            case LogType.Assert:
            case LogType.Warning:
            case LogType.Exception:
                if (DebugPrint.exists && VerbosePrintToScreen)
                {
                    // "\r\n" is listed first so a Windows line ending counts as one separator
                    // rather than as "\r" then "\n", which would add an empty entry; None keeps
                    // empty entries, so a trailing newline still yields an empty last line, which
                    // the check below drops.
                    string[] lines = stackTrace.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                    foreach (string line in lines)
                    {
                        if (string.IsNullOrEmpty(line))
                        {
                            // Don't print empty lines
                            continue;
                        }
                        // nameof yields the literal "DevAssert", so renaming the class keeps this
                        // filter in step.
                        if (line.StartsWith(nameof(DevAssert)))
                        {
                            // Skip backtrace to inside DevAssert class
                            continue;
                        }
                        if (line.StartsWith("UnityEngine.Debug"))
                        {
                            // Skip backtrace to inside Unity log functions
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The compiler removes calls to this method, including evaluation of their arguments, unless
    /// DEVASSERT_ENABLED is defined where the call is written.
    /// </summary>
    [Conditional("DEVASSERT_ENABLED")]
    public static void warn(bool condition, string assertString, UnityEngine.Object context = null)
    {
        assertion(condition, assertString, false, context);
    }

    /// <summary>
    /// Same as warn with a condition of false, so the message is produced on every call.
    /// </summary>
    [Conditional("DEVASSERT_ENABLED")]
    public static void warnAlways(string assertString, UnityEngine.Object context = null)
    {
        warn(false, assertString, context);
    }

    /// <summary>
    /// Like warn, but asks assertion to pause on failure; that request is dropped while tests are
    /// running.
    /// </summary>
    [Conditional("DEVASSERT_ENABLED")]
    public static void pause(bool condition, string assertString, UnityEngine.Object context = null)
    {
        assertion(condition, assertString, true, context);
    }

    [Conditional("DEVASSERT_ENABLED")]
    public static void pauseAlways(string assertString, UnityEngine.Object context = null)
    {
        pause(false, assertString, context);
    }

    [Conditional("DEVASSERT_ENABLED")]
    public static void warnNonUniformVector3(Vector3 v, string warningMessage)
    {
        // Warns only when x and y are approximately equal but z differs: (1, 1, 2) warns, while
        // (1, 2, 2) and (1, 1, 1) do not.
        if (Mathf.Approximately(v.x, v.y) && !Mathf.Approximately(v.y, v.z))
        {
            warn(false, $"{warningMessage} | vector3 = {v} | inspector value might show wrong");
        }
    }

    // Shared assertion:
    // - All stacktrace logic is here to maintain identical depth of stack trace.
    [Conditional("DEVASSERT_ENABLED")]
    private static void assertion(bool condition, string assertString, bool pauseOnFail, UnityEngine.Object context = null)
    {
        if (TestHelpers.TestsRunning)
        {
            // Disable pauseOnFail when tests are running so we don't hang test machines in an assert.
            pauseOnFail = false;
        }

        if (!condition)
        {
            // Tag at the start of the message; while tests run, pauseOnFail has already been
            // forced to false, so the tag there is always ":-o error".
            string assertType = pauseOnFail ? ":-( stopping" : ":-o error";
            // For a direct call to warn or pause, frame 0 is assertion, frame 1 is warn or pause
            // and frame 2 is that caller; any extra call layer between the caller and assertion
            // shifts which frame is reported, and true requests file and line data.
            StackFrame callerFrame = new StackFrame(2, true);
            // Produces a location such as "Game.Player::Update[42]" from frame 2's declaring type,
            // method name and source line.
            string sm_AssertName = string.Format("{0}::{1}[{2}]",
                callerFrame.GetMethod().DeclaringType.FullName, // Use FullName rather than Name, as there are multiple namespaces where this class is used
                callerFrame.GetMethod().Name,
                callerFrame.GetFileLineNumber() // <<< DON'T MOVE THIS CODE - it results in wrong line number being assigned
                );
            // Example: ":-o error Game.Player::Update[42] | [12.5]: speed too high [Player]"
            // followed by the object path in brackets on its own line; with a null context both
            // brackets are empty.
            string completeAssertString = string.Format("{0} {1} | [{2}]: {3} [{4}]\n[{5}]\n",
                assertType,
                sm_AssertName,
                Time.time,
                assertString,
                GetObjectName(context),
                GetObjectPath(context)
                );

            if (pauseOnFail)
            {
            }
        }
    }

    /// <summary>
    /// Null, including a destroyed object through UnityEngine.Object equality, gives an empty
    /// string; components report their GameObject's name and any other object reports its own name.
    /// </summary>
    private static string GetObjectName(UnityEngine.Object context)
    {
        if (context == null)
        {
            return string.Empty;
        }
        else if (context is GameObject)
        {
            return GetGameObjectName(context as GameObject);
        }
        else if (context is Component)
        {
            return GetGameObjectName((context as Component).gameObject);
        }
        else
        {
            return context.name;
        }
    }

    private static string GetGameObjectName(GameObject gameObject)
    {
        return gameObject.name;
    }

    /// <summary>
    /// Only GameObjects and components get a path; any other non-null object gives an empty string,
    /// the same as null.
    /// </summary>
    private static string GetObjectPath(UnityEngine.Object context)
    {
        if (context == null)
        {
            return string.Empty;
        }
        else if (context is GameObject)
        {
            return GetGameObjectPath(context as GameObject);
        }
        else if (context is Component)
        {
            return GetGameObjectPath((context as Component).gameObject);
        }
        else
        {
            string path = string.Empty;
            return path;
        }
    }

    private static string GetGameObjectPath(GameObject gameObject)
    {
        // Joins the scene name directly to the result of the GetHierarchyName extension on the
        // transform; no separator is added here.
        return gameObject.scene.name + gameObject.transform.GetHierarchyName();
    }
}
