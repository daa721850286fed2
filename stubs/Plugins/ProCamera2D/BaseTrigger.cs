// Replacement of ProCamera2D: BaseTrigger, an area (sized by its transform's scale) that tests when the camera's target enters and leaves it.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum TriggerShape
	{
		Rectangle = 0,
		Circle = 1
	}

	public abstract class BaseTrigger : BasePC2D
	{
		public TriggerShape TriggerShape = TriggerShape.Rectangle;
		public bool UseTargetsMidPoint = true;
		public Transform TriggerTarget;

		protected bool _insideTrigger;

		protected override void OnEnable()
		{
			base.OnEnable();
			if (ProCamera2D != null)
				ProCamera2D.AddTrigger(this);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			if (ProCamera2D != null)
				ProCamera2D.RemoveTrigger(this);
			ForceExit();
		}

		protected virtual void Update()
		{
			TestTrigger();
		}

		public void TestTrigger()
		{
			if (ProCamera2D == null)
				return;
			Vector3 position = UseTargetsMidPoint || TriggerTarget == null ? ProCamera2D.TargetsMidPoint : TriggerTarget.position;
			bool inside = Contains(position);
			if (inside && !_insideTrigger)
			{
				_insideTrigger = true;
				EnteredTrigger();
			}
			else if (!inside && _insideTrigger)
			{
				_insideTrigger = false;
				ExitedTrigger();
			}
		}

		internal void ForceExit()
		{
			if (!_insideTrigger)
				return;
			_insideTrigger = false;
			ExitedTrigger();
		}

		bool Contains(Vector3 position)
		{
			Vector3 center = transform.position;
			Vector3 scale = transform.lossyScale;
			float dh = Vector3H(position) - Vector3H(center);
			float dv = Vector3V(position) - Vector3V(center);
			float halfH = Mathf.Abs(Vector3H(scale)) * 0.5f;
			float halfV = Mathf.Abs(Vector3V(scale)) * 0.5f;
			if (TriggerShape == TriggerShape.Circle)
				return dh * dh + dv * dv <= halfH * halfH;
			return Mathf.Abs(dh) <= halfH && Mathf.Abs(dv) <= halfV;
		}

		protected virtual void EnteredTrigger()
		{
		}

		protected virtual void ExitedTrigger()
		{
		}
	}
}
