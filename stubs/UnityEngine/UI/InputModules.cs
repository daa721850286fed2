// Stand-in of the Unity engine: UnityEngine.EventSystems input modules that turn the input state into UI events.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class BaseInput : UIBehaviour
	{
		public virtual Vector2 mousePosition
		{
			get { return Input.mousePosition; }
		}

		public virtual Vector2 mouseScrollDelta
		{
			get { return Input.mouseScrollDelta; }
		}

		public virtual bool mousePresent
		{
			get { return Input.mousePresent; }
		}

		public virtual bool GetMouseButtonDown(int button)
		{
			return Input.GetMouseButtonDown(button);
		}

		public virtual bool GetMouseButtonUp(int button)
		{
			return Input.GetMouseButtonUp(button);
		}

		public virtual float GetAxisRaw(string axisName)
		{
			return Input.GetAxisRaw(axisName);
		}

		public virtual bool GetButtonDown(string buttonName)
		{
			return Input.GetButtonDown(buttonName);
		}
	}

	public abstract class BaseInputModule : UIBehaviour
	{
		[System.NonSerialized]
		protected List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();

		[System.NonSerialized]
		AxisEventData m_AxisEventData;

		[System.NonSerialized]
		EventSystem m_EventSystem;

		[System.NonSerialized]
		BaseEventData m_BaseEventData;

		[System.NonSerialized]
		protected BaseInput m_InputOverride;

		[System.NonSerialized]
		BaseInput m_DefaultInput;

		public BaseInput input
		{
			get
			{
				if (m_InputOverride != null)
					return m_InputOverride;
				if (m_DefaultInput == null)
				{
					m_DefaultInput = GetComponent<BaseInput>();
					if (m_DefaultInput == null)
						m_DefaultInput = gameObject.AddComponent<BaseInput>();
				}
				return m_DefaultInput;
			}
		}

		public BaseInput inputOverride
		{
			get { return m_InputOverride; }
			set { m_InputOverride = value; }
		}

		protected EventSystem eventSystem
		{
			get
			{
				if (m_EventSystem == null)
					m_EventSystem = GetComponent<EventSystem>();
				return m_EventSystem;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (eventSystem != null)
				eventSystem.UpdateModules();
		}

		protected override void OnDisable()
		{
			if (eventSystem != null)
				eventSystem.UpdateModules();
			base.OnDisable();
		}

		public abstract void Process();

		protected static RaycastResult FindFirstRaycast(List<RaycastResult> candidates)
		{
			foreach (RaycastResult r in candidates)
			{
				if (r.gameObject != null)
					return r;
			}
			return new RaycastResult();
		}

		protected static MoveDirection DetermineMoveDirection(float x, float y, float deadZone)
		{
			if (new Vector2(x, y).sqrMagnitude < deadZone * deadZone)
				return MoveDirection.None;
			if (Mathf.Abs(x) > Mathf.Abs(y))
				return x > 0f ? MoveDirection.Right : MoveDirection.Left;
			return y > 0f ? MoveDirection.Up : MoveDirection.Down;
		}

		protected static GameObject FindCommonRoot(GameObject g1, GameObject g2)
		{
			if (g1 == null || g2 == null)
				return null;
			for (Transform t1 = g1.transform; t1 != null; t1 = t1.parent)
			{
				for (Transform t2 = g2.transform; t2 != null; t2 = t2.parent)
				{
					if (t1 == t2)
						return t1.gameObject;
				}
			}
			return null;
		}

		protected void HandlePointerExitAndEnter(PointerEventData currentPointerData, GameObject newEnterTarget)
		{
			if (newEnterTarget == null || currentPointerData.pointerEnter == null)
			{
				foreach (GameObject hovered in currentPointerData.hovered.ToArray())
					ExecuteEvents.Execute(hovered, currentPointerData, ExecuteEvents.pointerExitHandler);
				currentPointerData.hovered.Clear();
				if (newEnterTarget == null)
				{
					currentPointerData.pointerEnter = null;
					return;
				}
			}
			if (currentPointerData.pointerEnter == newEnterTarget && newEnterTarget)
				return;
			GameObject commonRoot = FindCommonRoot(currentPointerData.pointerEnter, newEnterTarget);
			if (currentPointerData.pointerEnter != null)
			{
				for (Transform t = currentPointerData.pointerEnter.transform; t != null; t = t.parent)
				{
					if (commonRoot != null && commonRoot.transform == t)
						break;
					ExecuteEvents.Execute(t.gameObject, currentPointerData, ExecuteEvents.pointerExitHandler);
					currentPointerData.hovered.Remove(t.gameObject);
				}
			}
			currentPointerData.pointerEnter = newEnterTarget;
			if (newEnterTarget != null)
			{
				for (Transform t = newEnterTarget.transform; t != null && t.gameObject != commonRoot; t = t.parent)
				{
					ExecuteEvents.Execute(t.gameObject, currentPointerData, ExecuteEvents.pointerEnterHandler);
					currentPointerData.hovered.Add(t.gameObject);
				}
			}
		}

		protected virtual AxisEventData GetAxisEventData(float x, float y, float moveDeadZone)
		{
			if (m_AxisEventData == null)
				m_AxisEventData = new AxisEventData(eventSystem);
			m_AxisEventData.Reset();
			m_AxisEventData.moveVector = new Vector2(x, y);
			m_AxisEventData.moveDir = DetermineMoveDirection(x, y, moveDeadZone);
			return m_AxisEventData;
		}

		protected virtual BaseEventData GetBaseEventData()
		{
			if (m_BaseEventData == null)
				m_BaseEventData = new BaseEventData(eventSystem);
			m_BaseEventData.Reset();
			return m_BaseEventData;
		}

		public virtual bool ShouldActivateModule()
		{
			return enabled && gameObject.activeInHierarchy;
		}

		public virtual void DeactivateModule()
		{
		}

		public virtual void ActivateModule()
		{
		}

		public virtual void UpdateModule()
		{
		}

		public virtual bool IsModuleSupported()
		{
			return true;
		}
	}

	public abstract class PointerInputModule : BaseInputModule
	{
		public const int kMouseLeftId = -1;

		[System.NonSerialized]
		protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();

		protected bool GetPointerData(int id, out PointerEventData data, bool create)
		{
			if (!m_PointerData.TryGetValue(id, out data) && create)
			{
				data = new PointerEventData(eventSystem);
				data.pointerId = id;
				m_PointerData.Add(id, data);
				return true;
			}
			return false;
		}

		protected void ClearSelection()
		{
			BaseEventData baseEventData = GetBaseEventData();
			foreach (PointerEventData pointer in m_PointerData.Values)
				HandlePointerExitAndEnter(pointer, null);
			m_PointerData.Clear();
			eventSystem.SetSelectedGameObject(null, baseEventData);
		}

		protected void DeselectIfSelectionChanged(GameObject currentOverGo, BaseEventData pointerEvent)
		{
			GameObject selectHandler = ExecuteEvents.GetEventHandler<ISelectHandler>(currentOverGo);
			if (selectHandler != eventSystem.currentSelectedGameObject)
				eventSystem.SetSelectedGameObject(null, pointerEvent);
		}

		protected virtual PointerEventData GetMousePointerEventData()
		{
			PointerEventData data;
			bool created = GetPointerData(kMouseLeftId, out data, true);
			data.Reset();
			Vector2 pos = input.mousePosition;
			data.delta = created ? Vector2.zero : pos - data.position;
			data.position = pos;
			data.scrollDelta = input.mouseScrollDelta;
			data.button = PointerEventData.InputButton.Left;
			eventSystem.RaycastAll(data, m_RaycastResultCache);
			data.pointerCurrentRaycast = FindFirstRaycast(m_RaycastResultCache);
			m_RaycastResultCache.Clear();
			return data;
		}

		protected void ProcessPointerPressAndRelease(PointerEventData pointerEvent, bool pressed, bool released)
		{
			GameObject currentOverGo = pointerEvent.pointerCurrentRaycast.gameObject;
			if (pressed)
			{
				pointerEvent.eligibleForClick = true;
				pointerEvent.delta = Vector2.zero;
				pointerEvent.dragging = false;
				pointerEvent.pressPosition = pointerEvent.position;
				pointerEvent.pointerPressRaycast = pointerEvent.pointerCurrentRaycast;
				DeselectIfSelectionChanged(currentOverGo, pointerEvent);
				GameObject newPressed = ExecuteEvents.ExecuteHierarchy(currentOverGo, pointerEvent, ExecuteEvents.pointerDownHandler);
				GameObject newClick = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);
				if (newPressed == null)
					newPressed = newClick;
				float time = Time.unscaledTime;
				if (newPressed == pointerEvent.lastPress && time - pointerEvent.clickTime < 0.3f)
					pointerEvent.clickCount++;
				else
					pointerEvent.clickCount = 1;
				pointerEvent.clickTime = time;
				pointerEvent.pointerPress = newPressed;
				pointerEvent.rawPointerPress = currentOverGo;
				pointerEvent.pointerClick = newClick;
				pointerEvent.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(currentOverGo);
				if (pointerEvent.pointerDrag != null)
					ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.initializePotentialDrag);
			}
			if (released)
			{
				ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerUpHandler);
				GameObject pointerClickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);
				if (pointerEvent.pointerClick != null && pointerEvent.pointerClick == pointerClickHandler && pointerEvent.eligibleForClick)
					ExecuteEvents.Execute(pointerEvent.pointerClick, pointerEvent, ExecuteEvents.pointerClickHandler);
				if (pointerEvent.pointerDrag != null && pointerEvent.dragging)
				{
					ExecuteEvents.ExecuteHierarchy(currentOverGo, pointerEvent, ExecuteEvents.dropHandler);
					ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.endDragHandler);
				}
				pointerEvent.eligibleForClick = false;
				pointerEvent.pointerPress = null;
				pointerEvent.rawPointerPress = null;
				pointerEvent.pointerClick = null;
				pointerEvent.dragging = false;
				pointerEvent.pointerDrag = null;
				if (currentOverGo != pointerEvent.pointerEnter)
				{
					HandlePointerExitAndEnter(pointerEvent, null);
					HandlePointerExitAndEnter(pointerEvent, currentOverGo);
				}
			}
		}

		protected virtual void ProcessMove(PointerEventData pointerEvent)
		{
			HandlePointerExitAndEnter(pointerEvent, pointerEvent.pointerCurrentRaycast.gameObject);
		}

		protected virtual void ProcessDrag(PointerEventData pointerEvent)
		{
			if (pointerEvent.pointerDrag == null || !pointerEvent.IsPointerMoving())
				return;
			if (!pointerEvent.dragging && (!pointerEvent.useDragThreshold || (pointerEvent.pressPosition - pointerEvent.position).sqrMagnitude >= eventSystem.pixelDragThreshold * eventSystem.pixelDragThreshold))
			{
				ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.beginDragHandler);
				pointerEvent.dragging = true;
			}
			if (pointerEvent.dragging)
			{
				if (pointerEvent.pointerPress != pointerEvent.pointerDrag)
				{
					ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerUpHandler);
					pointerEvent.eligibleForClick = false;
					pointerEvent.pointerPress = null;
					pointerEvent.rawPointerPress = null;
				}
				ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.dragHandler);
			}
		}
	}

	public class StandaloneInputModule : PointerInputModule
	{
		[SerializeField]
		string m_HorizontalAxis = "Horizontal";

		[SerializeField]
		string m_VerticalAxis = "Vertical";

		[SerializeField]
		string m_SubmitButton = "Submit";

		[SerializeField]
		string m_CancelButton = "Cancel";

		[SerializeField]
		float m_InputActionsPerSecond = 10f;

		[SerializeField]
		float m_RepeatDelay = 0.5f;

		[SerializeField]
		bool m_ForceModuleActive;

		[System.NonSerialized]
		float m_PrevActionTime;

		[System.NonSerialized]
		Vector2 m_LastMoveVector;

		[System.NonSerialized]
		int m_ConsecutiveMoveCount;

		[System.NonSerialized]
		Vector2 m_LastMousePosition;

		[System.NonSerialized]
		Vector2 m_MousePosition;

		public string horizontalAxis { get { return m_HorizontalAxis; } set { m_HorizontalAxis = value; } }

		public string verticalAxis { get { return m_VerticalAxis; } set { m_VerticalAxis = value; } }

		public string submitButton { get { return m_SubmitButton; } set { m_SubmitButton = value; } }

		public string cancelButton { get { return m_CancelButton; } set { m_CancelButton = value; } }

		public override void UpdateModule()
		{
			m_LastMousePosition = m_MousePosition;
			m_MousePosition = input.mousePosition;
		}

		public override bool ShouldActivateModule()
		{
			if (!base.ShouldActivateModule())
				return false;
			bool shouldActivate = m_ForceModuleActive;
			shouldActivate |= input.GetButtonDown(m_SubmitButton);
			shouldActivate |= input.GetButtonDown(m_CancelButton);
			shouldActivate |= !Mathf.Approximately(input.GetAxisRaw(m_HorizontalAxis), 0f);
			shouldActivate |= !Mathf.Approximately(input.GetAxisRaw(m_VerticalAxis), 0f);
			shouldActivate |= (m_MousePosition - m_LastMousePosition).sqrMagnitude > 0f;
			shouldActivate |= input.GetMouseButtonDown(0);
			return shouldActivate;
		}

		public override void ActivateModule()
		{
			base.ActivateModule();
			m_MousePosition = input.mousePosition;
			m_LastMousePosition = m_MousePosition;
			GameObject toSelect = eventSystem.currentSelectedGameObject;
			if (toSelect == null)
				toSelect = eventSystem.firstSelectedGameObject;
			eventSystem.SetSelectedGameObject(toSelect, GetBaseEventData());
		}

		public override void DeactivateModule()
		{
			base.DeactivateModule();
			ClearSelection();
		}

		public override void Process()
		{
			bool usedEvent = SendUpdateEventToSelectedObject();
			if (eventSystem.sendNavigationEvents)
			{
				if (!usedEvent)
					usedEvent |= SendMoveEventToSelectedObject();
				if (!usedEvent)
					SendSubmitEventToSelectedObject();
			}
			if (input.mousePresent)
				ProcessMouseEvent();
		}

		protected bool SendSubmitEventToSelectedObject()
		{
			if (eventSystem.currentSelectedGameObject == null)
				return false;
			BaseEventData data = GetBaseEventData();
			if (input.GetButtonDown(m_SubmitButton))
				ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.submitHandler);
			if (input.GetButtonDown(m_CancelButton))
				ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.cancelHandler);
			return data.used;
		}

		Vector2 GetRawMoveVector()
		{
			Vector2 move = new Vector2(input.GetAxisRaw(m_HorizontalAxis), input.GetAxisRaw(m_VerticalAxis));
			if (input.GetButtonDown(m_HorizontalAxis))
				move.x = move.x < 0f ? -1f : move.x > 0f ? 1f : 0f;
			if (input.GetButtonDown(m_VerticalAxis))
				move.y = move.y < 0f ? -1f : move.y > 0f ? 1f : 0f;
			return move;
		}

		protected bool SendMoveEventToSelectedObject()
		{
			float time = Time.unscaledTime;
			Vector2 movement = GetRawMoveVector();
			if (Mathf.Approximately(movement.x, 0f) && Mathf.Approximately(movement.y, 0f))
			{
				m_ConsecutiveMoveCount = 0;
				m_LastMoveVector = Vector2.zero;
				return false;
			}
			bool similarDir = Vector2.Dot(movement, m_LastMoveVector) > 0f;
			if (similarDir && m_ConsecutiveMoveCount == 1)
			{
				if (time <= m_PrevActionTime + m_RepeatDelay)
					return false;
			}
			else if (similarDir && time <= m_PrevActionTime + 1f / m_InputActionsPerSecond)
				return false;
			AxisEventData axisEventData = GetAxisEventData(movement.x, movement.y, 0.6f);
			if (axisEventData.moveDir != MoveDirection.None)
			{
				ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, axisEventData, ExecuteEvents.moveHandler);
				if (!similarDir)
					m_ConsecutiveMoveCount = 0;
				m_ConsecutiveMoveCount++;
				m_PrevActionTime = time;
				m_LastMoveVector = movement;
			}
			else
				m_ConsecutiveMoveCount = 0;
			return axisEventData.used;
		}

		protected bool SendUpdateEventToSelectedObject()
		{
			if (eventSystem.currentSelectedGameObject == null)
				return false;
			BaseEventData data = GetBaseEventData();
			ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.updateSelectedHandler);
			return data.used;
		}

		protected void ProcessMouseEvent()
		{
			PointerEventData leftButton = GetMousePointerEventData();
			ProcessPointerPressAndRelease(leftButton, input.GetMouseButtonDown(0), input.GetMouseButtonUp(0));
			ProcessMove(leftButton);
			ProcessDrag(leftButton);
			if (!Mathf.Approximately(leftButton.scrollDelta.sqrMagnitude, 0f))
			{
				GameObject scrollHandler = ExecuteEvents.GetEventHandler<IScrollHandler>(leftButton.pointerCurrentRaycast.gameObject);
				ExecuteEvents.ExecuteHierarchy(scrollHandler, leftButton, ExecuteEvents.scrollHandler);
			}
		}
	}
}
