public interface IMegaQuillCache
{
	void SetHasBeenUsed(bool hasBeenUsed);
	bool GetHasBeenUsed();
}
