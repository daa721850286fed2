/*
 * Each frame, polls the any-input player and opens the full game store product when action 91 is
 * pressed.
 */
using Rewired;

public class UIGameDemoFrontendViewController : UIViewController
{
	private void Update()
	{
		Player input = SystemManager.instance.GetInput(PlayerType.AnyInput);
		if (input.GetButtonDown(91))
		{
			SystemManager.instance.ShowFullGameStoreProduct();
		}
	}
}
