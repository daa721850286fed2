public interface IUIViewControllerDelegate
{
	void OnUIViewControllerShown(UIViewController viewController);

	void OnUIViewControllerHidden(UIViewController viewController);

	void OnUIViewControllerVisibilityChanged(UIViewController viewController);

	void OnUIViewControllerUpdateContent(UIViewController viewController);
}
