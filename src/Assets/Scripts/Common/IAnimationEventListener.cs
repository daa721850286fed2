public interface IAnimationEventListener
{
	void SetEnabled(bool enable);
}
