/// <summary>
/// What a TimeMachine time state affects beyond Time.timeScale.
/// </summary>
[System.Flags]
public enum TimeStateFlag
{
    None = 0,
    InfluenceAudio = 1 << 0
}
