using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives the animation events of the Animator on this object and keeps them as flags for code to poll:
/// an update flag and an end flag can be seen until the end of the frame after the one they were sent in,
/// a perma flag stays set until cleared.
/// </summary>
public class AnimationEventHandler : MonoBehaviour
{
    public DevBool IsEventFlagLogging;

    private readonly Dictionary<string, int> mUpdateFlags = new Dictionary<string, int>();
    private readonly Dictionary<string, int> mEndFlags = new Dictionary<string, int>();
    private readonly HashSet<string> mPermaFlags = new HashSet<string>();

    // Animation events

    public void UpdateFlag(string flag)
    {
        if (IsEventFlagLogging)
        {
            Log("UpdateFlag", flag);
        }

        mUpdateFlags[flag] = Time.frameCount;
    }

    public void EndFlag(string flag)
    {
        if (IsEventFlagLogging)
        {
            Log("EndFlag", flag);
        }

        mEndFlags[flag] = Time.frameCount;
    }

    public void PermaFlag(string flag)
    {
        if (IsEventFlagLogging)
        {
            Log("PermaFlag", flag);
        }

        mPermaFlags.Add(flag);
    }

    // Queries

    public bool IsUpdateFlagSet(string flag)
    {
        return IsRecent(mUpdateFlags, flag);
    }

    public bool IsEndFlagSet(string flag)
    {
        return IsRecent(mEndFlags, flag);
    }

    public bool IsPermaFlagSet(string flag)
    {
        return mPermaFlags.Contains(flag);
    }

    public void ClearPermaFlag(string flag)
    {
        mPermaFlags.Remove(flag);
    }

    protected void Log(string eventType, string eventString)
    {
        UnityEngine.Debug.Log(string.Format("{0}: {1} [{2}] frame {3}", name, eventType, eventString, Time.frameCount));
    }

    private static bool IsRecent(Dictionary<string, int> flags, string flag)
    {
        int frame;
        return flag != null && flags.TryGetValue(flag, out frame) && Time.frameCount - frame <= 1;
    }
}
