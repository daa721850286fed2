// Stand-in of the Unity engine: RectTransformUtility, conversions between screen points and rectangles.
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static Vector2 PixelAdjustPoint(Vector2 point, Transform elementTransform, Canvas canvas)
		{
			if (canvas == null || !canvas.pixelPerfect)
				return point;
			return new Vector2(Mathf.Round(point.x), Mathf.Round(point.y));
		}

		public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas)
		{
			Rect r = rectTransform.rect;
			if (canvas == null || !canvas.pixelPerfect)
				return r;
			return Rect.MinMaxRect(Mathf.Round(r.xMin), Mathf.Round(r.yMin), Mathf.Round(r.xMax), Mathf.Round(r.yMax));
		}
	}
}
