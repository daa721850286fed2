// Stand-in of the Unity engine: RectTransformUtility, conversions between screen points and rectangles.
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null)
				return new Vector2(worldPoint.x, worldPoint.y);
			return cam.WorldToScreenPoint(worldPoint);
		}

		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector2.zero;
			Ray ray;
			if (cam == null)
				ray = new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
			else
				ray = cam.ScreenPointToRay(screenPoint);
			Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
			float distance;
			if (!plane.Raycast(ray, out distance))
				return false;
			worldPoint = ray.GetPoint(distance);
			return true;
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Vector3 world;
			if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world))
				return false;
			localPoint = rect.InverseTransformPoint(world);
			return true;
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
		{
			return RectangleContainsScreenPoint(rect, screenPoint, null);
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector2 local;
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
		}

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

		public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
		{
			RectTransform[] rects = child.GetComponentsInChildren<RectTransform>(false);
			if (rects.Length == 0)
				return new Bounds(Vector3.zero, Vector3.zero);
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			Matrix4x4 toLocal = root.worldToLocalMatrix;
			Vector3[] corners = new Vector3[4];
			foreach (RectTransform rt in rects)
			{
				rt.GetWorldCorners(corners);
				for (int i = 0; i < 4; i++)
				{
					Vector3 p = toLocal.MultiplyPoint3x4(corners[i]);
					min = Vector3.Min(p, min);
					max = Vector3.Max(p, max);
				}
			}
			Bounds b = new Bounds(min, Vector3.zero);
			b.Encapsulate(max);
			return b;
		}

		public static Bounds CalculateRelativeRectTransformBounds(Transform trans)
		{
			return CalculateRelativeRectTransformBounds(trans, trans);
		}
	}
}
