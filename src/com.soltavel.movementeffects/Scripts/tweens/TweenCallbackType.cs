public enum TweenCallbackType
{
	Start,
	PostStartDelay,
	PreEndDelay,
	Finish
}
