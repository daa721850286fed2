// Stand-in of the Unity engine: the UI's per-frame step (canvas rebuild, colour fades, input frame end) and its reset.
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static partial class Engine
	{
		static partial void UILateUpdate()
		{
			ColorTweens.Step();
			Canvas.ForceUpdateCanvases();
			Input.EndFrame();
		}

		static partial void UIReset()
		{
			ColorTweens.Reset();
			CanvasUpdateRegistry.Reset();
			Selectable.ResetAll();
			EventSystem.s_EventSystems.Clear();
			RaycasterManager.Reset();
			Canvas.Reset();
			Font.Reset();
			Input.Reset();
			TMPro.TMP_Settings.Reset();
		}
	}
}
