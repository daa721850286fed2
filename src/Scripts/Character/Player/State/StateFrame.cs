using UnityEngine;

/// <summary>
/// The frame a state is updated in, for its log lines.
/// </summary>
public class StateFrame
{
    public int CurrentFrameNumber
    {
        get { return Time.frameCount; }
    }
}
