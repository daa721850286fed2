// How a tween carries on once it reaches its end.
public enum TweenMode
{
	Once,
	Loop,
	PingPong,
	PingPongSymmetric
}
