// Replacement of ProCamera2D: the movement axis and update type enums and the extension interfaces.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum MovementAxis
	{
		XY = 0,
		XZ = 1,
		YZ = 2
	}

	public enum UpdateType
	{
		LateUpdate = 0,
		FixedUpdate = 1,
		ManualUpdate = 2
	}

	public interface IPreMover
	{
		int PrMOrder { get; set; }

		void PreMove(float deltaTime);
	}

	public interface IPositionDeltaChanger
	{
		int PDCOrder { get; set; }

		Vector3 AdjustDelta(float deltaTime, Vector3 originalDelta);
	}
}
