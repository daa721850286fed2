public interface IUIBeeTweenDelegate
{
	void OnTweenFinished();

	void OnRotationFinished(int targetNumber);
}
