// Stand-in of the Unity engine: UnityEngine.EventSystems UIBehaviour, EventSystem, raycasters and EventTrigger.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}

		public bool IsDestroyed()
		{
			return this == null;
		}

		protected virtual void Reset()
		{
		}

		protected virtual void OnRectTransformDimensionsChange()
		{
		}
	}

	public class EventSystem : UIBehaviour
	{
		internal static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

		[NonSerialized]
		readonly List<BaseInputModule> m_SystemInputModules = new List<BaseInputModule>();

		[NonSerialized]
		BaseInputModule m_CurrentInputModule;

		[SerializeField]
		GameObject m_FirstSelected;

		[SerializeField]
		bool m_sendNavigationEvents = true;

		[SerializeField]
		int m_DragThreshold = 10;

		[NonSerialized]
		GameObject m_CurrentSelected;

		[NonSerialized]
		bool m_SelectionGuard;

		[NonSerialized]
		BaseEventData m_DummyData;

		public static EventSystem current
		{
			get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; }
			set
			{
				int index = s_EventSystems.IndexOf(value);
				if (index >= 0)
				{
					s_EventSystems.RemoveAt(index);
					s_EventSystems.Insert(0, value);
				}
			}
		}

		public bool sendNavigationEvents
		{
			get { return m_sendNavigationEvents; }
			set { m_sendNavigationEvents = value; }
		}

		public int pixelDragThreshold
		{
			get { return m_DragThreshold; }
			set { m_DragThreshold = value; }
		}

		public BaseInputModule currentInputModule
		{
			get { return m_CurrentInputModule; }
		}

		public GameObject firstSelectedGameObject
		{
			get { return m_FirstSelected; }
			set { m_FirstSelected = value; }
		}

		public GameObject currentSelectedGameObject
		{
			get { return m_CurrentSelected; }
		}

		public bool alreadySelecting
		{
			get { return m_SelectionGuard; }
		}

		BaseEventData baseEventDataCache
		{
			get
			{
				if (m_DummyData == null)
					m_DummyData = new BaseEventData(this);
				return m_DummyData;
			}
		}

		public void UpdateModules()
		{
			GetComponents(m_SystemInputModules);
			for (int i = m_SystemInputModules.Count - 1; i >= 0; i--)
			{
				if (!m_SystemInputModules[i].IsActive())
					m_SystemInputModules.RemoveAt(i);
			}
		}

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_SelectionGuard)
			{
				Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
				return;
			}
			m_SelectionGuard = true;
			try
			{
				if (selected == m_CurrentSelected)
					return;
				ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
				m_CurrentSelected = selected;
				ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
			}
			finally
			{
				m_SelectionGuard = false;
			}
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			SetSelectedGameObject(selected, baseEventDataCache);
		}

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (BaseRaycaster module in RaycasterManager.s_Raycasters.ToArray())
			{
				if (module == null || !module.IsActive())
					continue;
				module.Raycast(eventData, raycastResults);
			}
			raycastResults.Sort((a, b) =>
			{
				if (a.module != b.module)
				{
					if (a.module.sortOrderPriority != b.module.sortOrderPriority)
						return b.module.sortOrderPriority.CompareTo(a.module.sortOrderPriority);
					if (a.module.renderOrderPriority != b.module.renderOrderPriority)
						return b.module.renderOrderPriority.CompareTo(a.module.renderOrderPriority);
				}
				if (a.sortingOrder != b.sortingOrder)
					return b.sortingOrder.CompareTo(a.sortingOrder);
				if (a.depth != b.depth && a.module == b.module)
					return b.depth.CompareTo(a.depth);
				if (a.distance != b.distance)
					return a.distance.CompareTo(b.distance);
				return a.index.CompareTo(b.index);
			});
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			s_EventSystems.Add(this);
			UpdateModules();
		}

		protected override void OnDisable()
		{
			if (m_CurrentInputModule != null)
			{
				m_CurrentInputModule.DeactivateModule();
				m_CurrentInputModule = null;
			}
			s_EventSystems.Remove(this);
			base.OnDisable();
		}

		void TickModules()
		{
			foreach (BaseInputModule module in m_SystemInputModules.ToArray())
			{
				if (module != null)
					module.UpdateModule();
			}
		}

		protected virtual void Update()
		{
			if (current != this)
				return;
			TickModules();
			bool changedModule = false;
			foreach (BaseInputModule module in m_SystemInputModules.ToArray())
			{
				if (module.IsModuleSupported() && module.ShouldActivateModule())
				{
					if (m_CurrentInputModule != module)
					{
						ChangeEventModule(module);
						changedModule = true;
					}
					break;
				}
			}
			if (m_CurrentInputModule == null)
			{
				foreach (BaseInputModule module in m_SystemInputModules.ToArray())
				{
					if (module.IsModuleSupported())
					{
						ChangeEventModule(module);
						changedModule = true;
						break;
					}
				}
			}
			if (!changedModule && m_CurrentInputModule != null)
				m_CurrentInputModule.Process();
		}

		void ChangeEventModule(BaseInputModule module)
		{
			if (m_CurrentInputModule == module)
				return;
			if (m_CurrentInputModule != null)
				m_CurrentInputModule.DeactivateModule();
			if (module != null)
				module.ActivateModule();
			m_CurrentInputModule = module;
		}

		public override string ToString()
		{
			return "<b>Selected:</b>" + currentSelectedGameObject;
		}
	}

	internal static class RaycasterManager
	{
		internal static readonly List<BaseRaycaster> s_Raycasters = new List<BaseRaycaster>();

		internal static void Reset()
		{
			s_Raycasters.Clear();
		}
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

		public virtual int sortOrderPriority
		{
			get { return int.MinValue; }
		}

		public virtual int renderOrderPriority
		{
			get { return int.MinValue; }
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (!RaycasterManager.s_Raycasters.Contains(this))
				RaycasterManager.s_Raycasters.Add(this);
		}

		protected override void OnDisable()
		{
			RaycasterManager.s_Raycasters.Remove(this);
			base.OnDisable();
		}
	}

	public enum EventTriggerType
	{
		PointerEnter = 0,
		PointerExit = 1,
		PointerDown = 2,
		PointerUp = 3,
		PointerClick = 4,
		Drag = 5,
		Drop = 6,
		Scroll = 7,
		UpdateSelected = 8,
		Select = 9,
		Deselect = 10,
		Move = 11,
		InitializePotentialDrag = 12,
		BeginDrag = 13,
		EndDrag = 14,
		Submit = 15,
		Cancel = 16
	}

	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler, IScrollHandler, IUpdateSelectedHandler, ISelectHandler, IDeselectHandler, IMoveHandler, ISubmitHandler, ICancelHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		[SerializeField]
		List<Entry> m_Delegates;

		public List<Entry> triggers
		{
			get
			{
				if (m_Delegates == null)
					m_Delegates = new List<Entry>();
				return m_Delegates;
			}
			set { m_Delegates = value; }
		}

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry entry in triggers.ToArray())
			{
				if (entry.eventID == id && entry.callback != null)
					entry.callback.Invoke(eventData);
			}
		}

		public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }

		public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }

		public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }

		public virtual void OnDrop(PointerEventData eventData) { Execute(EventTriggerType.Drop, eventData); }

		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }

		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }

		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }

		public virtual void OnSelect(BaseEventData eventData) { Execute(EventTriggerType.Select, eventData); }

		public virtual void OnDeselect(BaseEventData eventData) { Execute(EventTriggerType.Deselect, eventData); }

		public virtual void OnScroll(PointerEventData eventData) { Execute(EventTriggerType.Scroll, eventData); }

		public virtual void OnMove(AxisEventData eventData) { Execute(EventTriggerType.Move, eventData); }

		public virtual void OnUpdateSelected(BaseEventData eventData) { Execute(EventTriggerType.UpdateSelected, eventData); }

		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { Execute(EventTriggerType.InitializePotentialDrag, eventData); }

		public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }

		public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }

		public virtual void OnSubmit(BaseEventData eventData) { Execute(EventTriggerType.Submit, eventData); }

		public virtual void OnCancel(BaseEventData eventData) { Execute(EventTriggerType.Cancel, eventData); }
	}
}
