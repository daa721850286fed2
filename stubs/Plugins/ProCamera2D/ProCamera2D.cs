// Replacement of ProCamera2D: ProCamera2D, the 2D camera that follows its targets with smoothness on the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class ProCamera2D : MonoBehaviour
	{
		static ProCamera2D s_Instance;

		public MovementAxis Axis = MovementAxis.XY;
		public UpdateType UpdateType = UpdateType.LateUpdate;
		public List<CameraTarget> CameraTargets = new List<CameraTarget>();
		public bool CenterTargetOnStart = true;
		public bool FollowHorizontal = true;
		public bool FollowVertical = true;
		public float HorizontalFollowSmoothness = 0.15f;
		public float VerticalFollowSmoothness = 0.15f;
		public float OffsetX;
		public float OffsetY;
		public bool IsCameraPositionTopBounded;

		Camera mGameCamera;
		Func<Vector3, float> mH;
		Func<Vector3, float> mV;
		Func<Vector3, float> mD;
		Func<float, float, float, Vector3> mHVD;
		readonly List<IPreMover> mPreMovers = new List<IPreMover>();
		readonly List<IPositionDeltaChanger> mDeltaChangers = new List<IPositionDeltaChanger>();
		readonly List<BaseTrigger> mTriggers = new List<BaseTrigger>();
		readonly List<object> mTransitionDisablers = new List<object>();
		readonly List<Vector2> mInfluences = new List<Vector2>();
		Vector2 mSmoothed;
		Vector2 mVelocity;
		Vector3 mCameraTargetPosition;
		Vector3 mTargetsMidPoint;

		public static ProCamera2D Instance
		{
			get
			{
				if (s_Instance == null)
					s_Instance = FindObjectOfType<ProCamera2D>(true);
				return s_Instance;
			}
		}

		public static bool Exists
		{
			get { return Instance != null; }
		}

		public Camera GameCamera
		{
			get
			{
				if (mGameCamera == null)
					mGameCamera = GetComponent<Camera>();
				return mGameCamera;
			}
		}

		public float DeltaTime { get; private set; }

		public Vector3 TargetsMidPoint
		{
			get { return mTargetsMidPoint; }
		}

		public Vector3 CameraTargetPositionSmoothed
		{
			get
			{
				EnsureAxis();
				return mHVD(mSmoothed.x, mSmoothed.y, mD(transform.position));
			}
		}

		public bool TransitionsEnabled
		{
			get { return mTransitionDisablers.Count == 0; }
		}

		public Vector2 ScreenSizeInWorldCoordinates
		{
			get
			{
				Camera camera = GameCamera;
				if (camera == null)
					return new Vector2(16f, 9f);
				EnsureAxis();
				if (camera.orthographic)
					return new Vector2(2f * camera.orthographicSize * camera.aspect, 2f * camera.orthographicSize);
				float distance = Mathf.Abs(mD(mTargetsMidPoint) - mD(transform.position));
				if (distance < 0.01f)
					distance = 10f;
				float height = 2f * distance * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
				return new Vector2(height * camera.aspect, height);
			}
		}

		void Awake()
		{
			s_Instance = this;
			SetAxis();
			mSmoothed = new Vector2(mH(transform.position), mV(transform.position));
			mTargetsMidPoint = transform.position;
			mCameraTargetPosition = transform.position;
		}

		void Start()
		{
			if (CenterTargetOnStart)
				CenterOnTargets();
		}

		void OnDestroy()
		{
			if (s_Instance == this)
				s_Instance = null;
		}

		void LateUpdate()
		{
			if (UpdateType == UpdateType.LateUpdate)
				Move(Time.deltaTime);
		}

		void FixedUpdate()
		{
			if (UpdateType == UpdateType.FixedUpdate)
				Move(Time.fixedDeltaTime);
		}

		public object GetYield()
		{
			return UpdateType == UpdateType.FixedUpdate ? new WaitForFixedUpdate() : null;
		}

		void EnsureAxis()
		{
			if (mH == null)
				SetAxis();
		}

		void SetAxis()
		{
			switch (Axis)
			{
				case MovementAxis.XZ:
					mH = v => v.x;
					mV = v => v.z;
					mD = v => v.y;
					mHVD = (h, v, d) => new Vector3(h, d, v);
					break;
				case MovementAxis.YZ:
					mH = v => v.z;
					mV = v => v.y;
					mD = v => v.x;
					mHVD = (h, v, d) => new Vector3(d, v, h);
					break;
				default:
					mH = v => v.x;
					mV = v => v.y;
					mD = v => v.z;
					mHVD = (h, v, d) => new Vector3(h, v, d);
					break;
			}
		}

		public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
		{
			CameraTarget target = GetCameraTarget(targetTransform);
			if (target == null)
			{
				target = new CameraTarget { TargetTransform = targetTransform, TargetOffset = targetOffset };
				CameraTargets.Add(target);
				if (duration > 0f && TransitionsEnabled)
				{
					target.TargetInfluenceH = 0f;
					target.TargetInfluenceV = 0f;
				}
			}
			target.TargetOffset = targetOffset;
			target.m_Removing = false;
			target.StartInfluenceTransition(targetInfluenceH, targetInfluenceV, TransitionsEnabled ? duration : 0f);
			return target;
		}

		public CameraTarget GetCameraTarget(Transform targetTransform)
		{
			foreach (CameraTarget target in CameraTargets)
			{
				if (target.TargetTransform == targetTransform && !target.m_Removing)
					return target;
			}
			return null;
		}

		public void RemoveCameraTarget(Transform targetTransform, float duration = 0f)
		{
			CameraTarget target = GetCameraTarget(targetTransform);
			if (target == null)
				return;
			if (duration > 0f && TransitionsEnabled)
			{
				target.m_Removing = true;
				target.StartInfluenceTransition(0f, 0f, duration);
			}
			else
				CameraTargets.Remove(target);
		}

		public void RemoveAllCameraTargets(float duration = 0f)
		{
			foreach (CameraTarget target in CameraTargets.ToArray())
			{
				if (!target.m_Removing)
					RemoveCameraTarget(target.TargetTransform, duration);
			}
		}

		public Vector3 GetTargetPos()
		{
			return mCameraTargetPosition;
		}

		public void ApplyInfluence(Vector2 influence)
		{
			mInfluences.Add(influence);
		}

		public void CenterOnTargets()
		{
			EnsureAxis();
			FinishInfluenceTransitions();
			UpdateTargetPositions();
			mSmoothed = new Vector2(mH(mCameraTargetPosition), mV(mCameraTargetPosition));
			mVelocity = Vector2.zero;
			Vector3 position = transform.position;
			transform.position = mHVD(FollowHorizontal ? mSmoothed.x : mH(position), FollowVertical ? mSmoothed.y : mV(position), mD(position));
		}

		public void Reset(bool centerOnTargets = true, bool resetSize = true, bool resetExtensions = true)
		{
			EnsureAxis();
			mInfluences.Clear();
			mVelocity = Vector2.zero;
			if (centerOnTargets)
				CenterOnTargets();
			else
				mSmoothed = new Vector2(mH(transform.position), mV(transform.position));
		}

		public void AddPreMover(IPreMover mover)
		{
			if (!mPreMovers.Contains(mover))
			{
				mPreMovers.Add(mover);
				mPreMovers.Sort((a, b) => a.PrMOrder.CompareTo(b.PrMOrder));
			}
		}

		public void RemovePreMover(IPreMover mover)
		{
			mPreMovers.Remove(mover);
		}

		public void AddPositionDeltaChanger(IPositionDeltaChanger changer)
		{
			if (!mDeltaChangers.Contains(changer))
			{
				mDeltaChangers.Add(changer);
				mDeltaChangers.Sort((a, b) => a.PDCOrder.CompareTo(b.PDCOrder));
			}
		}

		public void RemovePositionDeltaChanger(IPositionDeltaChanger changer)
		{
			mDeltaChangers.Remove(changer);
		}

		public void DisableTransitions(object disabler)
		{
			if (!mTransitionDisablers.Contains(disabler))
				mTransitionDisablers.Add(disabler);
		}

		public void EnableTransitions(object disabler)
		{
			mTransitionDisablers.Remove(disabler);
		}

		public void ClearTransitionDisablers()
		{
			mTransitionDisablers.Clear();
		}

		internal void AddTrigger(BaseTrigger trigger)
		{
			if (!mTriggers.Contains(trigger))
				mTriggers.Add(trigger);
		}

		internal void RemoveTrigger(BaseTrigger trigger)
		{
			mTriggers.Remove(trigger);
		}

		public void TestTriggers()
		{
			EnsureAxis();
			UpdateTargetPositions();
			foreach (BaseTrigger trigger in mTriggers.ToArray())
			{
				if (trigger != null && trigger.isActiveAndEnabled)
					trigger.TestTrigger();
			}
		}

		public void RemoveAllTriggers()
		{
			foreach (BaseTrigger trigger in mTriggers.ToArray())
			{
				if (trigger != null)
					trigger.ForceExit();
			}
		}

		public void Move(float deltaTime)
		{
			EnsureAxis();
			DeltaTime = deltaTime;
			foreach (IPreMover mover in mPreMovers.ToArray())
				mover.PreMove(deltaTime);
			StepInfluenceTransitions(deltaTime);
			UpdateTargetPositions();
			mInfluences.Clear();

			Vector3 position = transform.position;
			float targetH = mH(mCameraTargetPosition);
			float targetV = mV(mCameraTargetPosition);
			if (!TransitionsEnabled || deltaTime <= 0f)
			{
				mSmoothed = new Vector2(targetH, targetV);
				mVelocity = Vector2.zero;
			}
			else
			{
				mSmoothed.x = HorizontalFollowSmoothness > 0f ? Mathf.SmoothDamp(mSmoothed.x, targetH, ref mVelocity.x, HorizontalFollowSmoothness, Mathf.Infinity, deltaTime) : targetH;
				mSmoothed.y = VerticalFollowSmoothness > 0f ? Mathf.SmoothDamp(mSmoothed.y, targetV, ref mVelocity.y, VerticalFollowSmoothness, Mathf.Infinity, deltaTime) : targetV;
			}

			float deltaH = FollowHorizontal ? mSmoothed.x - mH(position) : 0f;
			float deltaV = FollowVertical ? mSmoothed.y - mV(position) : 0f;
			Vector3 delta = mHVD(deltaH, deltaV, 0f);
			foreach (IPositionDeltaChanger changer in mDeltaChangers.ToArray())
				delta = changer.AdjustDelta(deltaTime, delta);
			transform.position = position + mHVD(FollowHorizontal ? mH(delta) : 0f, FollowVertical ? mV(delta) : 0f, 0f);
		}

		void StepInfluenceTransitions(float deltaTime)
		{
			foreach (CameraTarget target in CameraTargets.ToArray())
			{
				bool done = !TransitionsEnabled ? FinishTransition(target) : target.StepInfluence(deltaTime);
				if (done && target.m_Removing)
					CameraTargets.Remove(target);
			}
		}

		void FinishInfluenceTransitions()
		{
			foreach (CameraTarget target in CameraTargets.ToArray())
			{
				if (FinishTransition(target) && target.m_Removing)
					CameraTargets.Remove(target);
			}
		}

		static bool FinishTransition(CameraTarget target)
		{
			if (target.m_Duration > 0f)
			{
				target.m_Duration = 0f;
				target.TargetInfluenceH = target.m_ToH;
				target.TargetInfluenceV = target.m_ToV;
			}
			return true;
		}

		void UpdateTargetPositions()
		{
			Vector3 position = transform.position;
			float sumH = 0f, sumV = 0f, weightH = 0f, weightV = 0f;
			foreach (CameraTarget target in CameraTargets)
			{
				if (target.TargetTransform == null)
					continue;
				Vector3 p = target.TargetPosition;
				sumH += (mH(p) + target.TargetOffset.x) * target.TargetInfluenceH;
				sumV += (mV(p) + target.TargetOffset.y) * target.TargetInfluenceV;
				weightH += target.TargetInfluenceH;
				weightV += target.TargetInfluenceV;
			}
			float midH = weightH > 0f ? sumH / weightH : mH(position) - ScreenOffset().x;
			float midV = weightV > 0f ? sumV / weightV : mV(position) - ScreenOffset().y;
			mTargetsMidPoint = mHVD(midH, midV, mD(position));
			Vector2 offset = ScreenOffset();
			foreach (Vector2 influence in mInfluences)
				offset += influence;
			mCameraTargetPosition = mHVD(midH + offset.x, midV + offset.y, mD(position));
		}

		Vector2 ScreenOffset()
		{
			Vector2 size = ScreenSizeInWorldCoordinates;
			return new Vector2(OffsetX * size.x * 0.5f, OffsetY * size.y * 0.5f);
		}
	}
}
