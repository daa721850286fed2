// What a TimeMachine time state affects beyond Time.timeScale.
[System.Flags]
public enum TimeStateFlag
{
    None = 0,
    InfluenceAudio = 1 << 0
}
