// Replacement of ProCamera2D: ProCamera2DCameraWindow, the window inside which the target moves without moving the camera.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class ProCamera2DCameraWindow : BasePC2D, IPositionDeltaChanger
	{
		public Rect CameraWindowRect = new Rect(0f, 0f, 0.3f, 0.3f);

		int mPDCOrder;

		public int PDCOrder
		{
			get { return mPDCOrder; }
			set { mPDCOrder = value; }
		}

		protected override void Awake()
		{
			base.Awake();
			if (ProCamera2D != null)
				ProCamera2D.AddPositionDeltaChanger(this);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (ProCamera2D != null)
				ProCamera2D.RemovePositionDeltaChanger(this);
		}

		public Vector3 AdjustDelta(float deltaTime, Vector3 originalDelta)
		{
			if (!enabled || ProCamera2D == null)
				return originalDelta;
			Vector2 screen = ProCamera2D.ScreenSizeInWorldCoordinates;
			Vector3 camera = ProCamera2D.transform.position;
			Vector3 target = ProCamera2D.CameraTargetPositionSmoothed;
			float width = CameraWindowRect.width * screen.x;
			float height = CameraWindowRect.height * screen.y;
			float centerH = Vector3H(camera) + CameraWindowRect.x * screen.x;
			float centerV = Vector3V(camera) + CameraWindowRect.y * screen.y;
			float deltaH = Exceed(Vector3H(target), centerH - width * 0.5f, centerH + width * 0.5f);
			float deltaV = Exceed(Vector3V(target), centerV - height * 0.5f, centerV + height * 0.5f);
			return VectorHV(deltaH, deltaV);
		}

		static float Exceed(float value, float min, float max)
		{
			if (value < min)
				return value - min;
			if (value > max)
				return value - max;
			return 0f;
		}
	}
}
