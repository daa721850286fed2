using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UiTests : TestScene
	{
		[Fact]
		public void UI_02_CanvasDrawsInFrontAndBack()
		{
			Canvas menuCanvas = Add<Canvas>("Pause menu");
			menuCanvas.sortingOrder = 10;

			Canvas dialogCanvas = Add<Canvas>("Dialog");
			dialogCanvas.sortingOrder = 2;
			UICanvasSortOrderOverride sortOrderOverride = dialogCanvas.gameObject.AddComponent<UICanvasSortOrderOverride>();
			Frames(1);

			sortOrderOverride.SetCanvasSortOrderOverride(menuCanvas);
			Assert.Equal(11, dialogCanvas.sortingOrder);

			sortOrderOverride.ResetCanvasSortOrderOverride();
			Assert.Equal(2, dialogCanvas.sortingOrder);
		}
	}
}
