public interface IUIAnimEventHandler
{
	void OnUIAnimEventStateShown();

	void OnUIAnimEventStateHidden();

	void OnUIAnimEventStateUpdateIdle();

	void OnUIAnimEventStateUpdatingExit();
}
