/*
 * Coroutine yield instruction that waits a span of real time, unaffected by timeScale, by
 * comparing realtimeSinceStartup against a stored end time.
 */
using UnityEngine;

public class WaitForUnscaledSeconds : CustomYieldInstruction
{
    public override bool keepWaiting
    {
        get
        {
            return Time.realtimeSinceStartup < mEndTime;
        }
    }
    
    private float mTime;
    private float mEndTime;

    public WaitForUnscaledSeconds(float time)
    {
        mTime = time;
        Reset();
    }

    /// <summary>
    /// Re-arms from the current moment, so the same instance can be yielded again. Example: 2 s set
    /// at realtime 10 gives an end time of 12.
    /// </summary>
    public void Reset()
    {
        mEndTime = Time.realtimeSinceStartup + mTime;
    }
}
