// Replacement of ProCamera2D: BasePC2D, the base of the camera's extensions, with the axis helpers.
using System;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public abstract class BasePC2D : MonoBehaviour
	{
		public ProCamera2D ProCamera2D;

		protected Func<Vector3, float> Vector3H;
		protected Func<Vector3, float> Vector3V;
		protected Func<Vector3, float> Vector3D;
		protected Func<float, float, Vector3> VectorHV;
		protected Func<float, float, float, Vector3> VectorHVD;

		protected Transform _transform;

		protected virtual void Awake()
		{
			_transform = transform;
			if (ProCamera2D == null)
				ProCamera2D = GetComponent<ProCamera2D>();
			if (ProCamera2D == null)
				ProCamera2D = ProCamera2D.Instance;
			SetAxis(ProCamera2D != null ? ProCamera2D.Axis : MovementAxis.XY);
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		protected void SetAxis(MovementAxis axis)
		{
			switch (axis)
			{
				case MovementAxis.XZ:
					Vector3H = v => v.x;
					Vector3V = v => v.z;
					Vector3D = v => v.y;
					VectorHV = (h, v) => new Vector3(h, 0f, v);
					VectorHVD = (h, v, d) => new Vector3(h, d, v);
					break;
				case MovementAxis.YZ:
					Vector3H = v => v.z;
					Vector3V = v => v.y;
					Vector3D = v => v.x;
					VectorHV = (h, v) => new Vector3(0f, v, h);
					VectorHVD = (h, v, d) => new Vector3(d, v, h);
					break;
				default:
					Vector3H = v => v.x;
					Vector3V = v => v.y;
					Vector3D = v => v.z;
					VectorHV = (h, v) => new Vector3(h, v, 0f);
					VectorHVD = (h, v, d) => new Vector3(h, v, d);
					break;
			}
		}
	}
}
