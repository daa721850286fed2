// Replacement of ProCamera2D: ProCamera2DForwardFocus, which leads the camera in the direction the targets move.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class ProCamera2DForwardFocus : BasePC2D, IPreMover
	{
		public bool Progressive = true;
		public float SpeedMultiplier = 1f;
		public float TransitionSmoothness = 0.5f;

		[Range(0.001f, 0.5f)]
		public float LeftFocus = 0.25f;
		[Range(0.001f, 0.5f)]
		public float RightFocus = 0.25f;
		[Range(0.001f, 0.5f)]
		public float TopFocus = 0.3f;
		[Range(0.001f, 0.5f)]
		public float BottomFocus = 0.3f;

		int mPrMOrder = 2000;
		Vector2 mInfluence;
		Vector2 mVelocity;
		Vector3 mPreviousMidPoint;
		bool mHasPrevious;

		public int PrMOrder
		{
			get { return mPrMOrder; }
			set { mPrMOrder = value; }
		}

		protected override void Awake()
		{
			base.Awake();
			if (ProCamera2D != null)
				ProCamera2D.AddPreMover(this);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (ProCamera2D != null)
				ProCamera2D.RemovePreMover(this);
		}

		public void PreMove(float deltaTime)
		{
			if (!enabled || ProCamera2D == null || deltaTime <= 0f)
				return;
			Vector3 midPoint = ProCamera2D.TargetsMidPoint;
			Vector2 target = Vector2.zero;
			if (mHasPrevious)
			{
				Vector2 screen = ProCamera2D.ScreenSizeInWorldCoordinates;
				float speedH = (Vector3H(midPoint) - Vector3H(mPreviousMidPoint)) / deltaTime;
				float speedV = (Vector3V(midPoint) - Vector3V(mPreviousMidPoint)) / deltaTime;
				target.x = Focus(speedH, RightFocus, LeftFocus, screen.x);
				target.y = Focus(speedV, TopFocus, BottomFocus, screen.y);
			}
			mPreviousMidPoint = midPoint;
			mHasPrevious = true;
			mInfluence.x = Mathf.SmoothDamp(mInfluence.x, target.x, ref mVelocity.x, TransitionSmoothness, Mathf.Infinity, deltaTime);
			mInfluence.y = Mathf.SmoothDamp(mInfluence.y, target.y, ref mVelocity.y, TransitionSmoothness, Mathf.Infinity, deltaTime);
			ProCamera2D.ApplyInfluence(mInfluence);
		}

		float Focus(float speed, float positiveFocus, float negativeFocus, float screenSize)
		{
			if (Mathf.Abs(speed) < 0.001f)
				return 0f;
			float focus = (speed > 0f ? positiveFocus : -negativeFocus) * screenSize;
			if (Progressive)
				focus *= Mathf.Clamp01(Mathf.Abs(speed) * SpeedMultiplier / screenSize);
			return focus;
		}
	}
}
