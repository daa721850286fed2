// Replacement of ProCamera2D: CameraTarget, a transform the camera follows with its influences and offset.
using System;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	[Serializable]
	public class CameraTarget
	{
		public Transform TargetTransform;
		public float TargetInfluenceH = 1f;
		public float TargetInfluenceV = 1f;
		public Vector2 TargetOffset;

		internal float m_FromH;
		internal float m_FromV;
		internal float m_ToH;
		internal float m_ToV;
		internal float m_Elapsed;
		internal float m_Duration;
		internal bool m_Removing;

		public Vector3 TargetPosition
		{
			get { return TargetTransform != null ? TargetTransform.position : Vector3.zero; }
		}

		internal void StartInfluenceTransition(float toH, float toV, float duration)
		{
			m_FromH = TargetInfluenceH;
			m_FromV = TargetInfluenceV;
			m_ToH = toH;
			m_ToV = toV;
			m_Elapsed = 0f;
			m_Duration = duration;
			if (duration <= 0f)
			{
				TargetInfluenceH = toH;
				TargetInfluenceV = toV;
			}
		}

		internal bool StepInfluence(float deltaTime)
		{
			if (m_Duration <= 0f)
				return true;
			m_Elapsed += deltaTime;
			float t = Mathf.Clamp01(m_Elapsed / m_Duration);
			TargetInfluenceH = Mathf.Lerp(m_FromH, m_ToH, t);
			TargetInfluenceV = Mathf.Lerp(m_FromV, m_ToV, t);
			if (t >= 1f)
				m_Duration = 0f;
			return t >= 1f;
		}
	}
}
