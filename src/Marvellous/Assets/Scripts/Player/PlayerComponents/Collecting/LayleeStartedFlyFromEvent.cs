/// <summary>
/// Event payload whose FlyTimeSeconds the NodeCanvas check can save to a blackboard.
/// </summary>
public class LayleeStartedFlyFromEvent : EventParams
{
    public float FlyTimeSeconds;
}
