// Replacement of ProCamera2D: ProCamera2DRails, which keeps the camera's targets on a line of rail nodes.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class ProCamera2DRails : BasePC2D, IPreMover
	{
		public List<Vector3> RailNodes = new List<Vector3>();
		public List<CameraTarget> CameraTargets = new List<CameraTarget>();

		protected Dictionary<CameraTarget, Transform> _cameraTargetsOnRails = new Dictionary<CameraTarget, Transform>();

		int mPrMOrder = 1000;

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

		public virtual void PreMove(float deltaTime)
		{
			if (enabled)
				Step();
		}

		protected virtual void Step()
		{
			foreach (KeyValuePair<CameraTarget, Transform> pair in _cameraTargetsOnRails)
			{
				if (pair.Key.TargetTransform != null && pair.Value != null)
					pair.Value.position = GetPositionOnRail(pair.Key.TargetPosition);
			}
		}

		protected Vector3 GetPositionOnRail(Vector3 position)
		{
			if (RailNodes.Count == 0)
				return position;
			if (RailNodes.Count == 1)
				return RailNodes[0];
			Vector3 closest = RailNodes[0];
			float best = float.MaxValue;
			for (int i = 0; i < RailNodes.Count - 1; i++)
			{
				Vector3 a = RailNodes[i];
				Vector3 b = RailNodes[i + 1];
				Vector3 ab = b - a;
				float length = ab.sqrMagnitude;
				float t = length > 0f ? Mathf.Clamp01(Vector3.Dot(position - a, ab) / length) : 0f;
				Vector3 point = a + ab * t;
				float distance = (position - point).sqrMagnitude;
				if (distance < best)
				{
					best = distance;
					closest = point;
				}
			}
			return closest;
		}
	}
}
