/// <summary>
/// How a tween carries on once it reaches its end.
/// </summary>
public enum TweenMode
{
	Once,
	Loop,
	PingPong,
	PingPongSymmetric,
	Absolute = Once
}
