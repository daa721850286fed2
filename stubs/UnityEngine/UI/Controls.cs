// Stand-in of the Unity engine: UnityEngine.UI Button, Toggle, ToggleGroup, Slider and Scrollbar.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField]
		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		protected Button()
		{
		}

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		void Press()
		{
			if (!IsActive() || !IsInteractable())
				return;
			m_OnClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			Press();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			Press();
			if (!IsActive() || !IsInteractable())
				return;
			DoStateTransition(SelectionState.Pressed, false);
			StartCoroutine(OnFinishSubmit());
		}

		IEnumerator OnFinishSubmit()
		{
			float fadeTime = colors.fadeDuration;
			float elapsedTime = 0f;
			while (elapsedTime < fadeTime)
			{
				elapsedTime += Time.unscaledDeltaTime;
				yield return null;
			}
			DoStateTransition(currentSelectionState, false);
		}
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler, ICanvasElement
	{
		public enum ToggleTransition { None = 0, Fade = 1 }

		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleTransition toggleTransition = ToggleTransition.Fade;

		public Graphic graphic;

		[SerializeField]
		ToggleGroup m_Group;

		public ToggleEvent onValueChanged = new ToggleEvent();

		[SerializeField]
		bool m_IsOn;

		protected Toggle()
		{
		}

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				SetToggleGroup(value, true);
				PlayEffect(true);
			}
		}

		public virtual void Rebuild(CanvasUpdate executing)
		{
		}

		public virtual void LayoutComplete()
		{
		}

		public virtual void GraphicUpdateComplete()
		{
		}

		protected override void OnDestroy()
		{
			if (m_Group != null)
				m_Group.EnsureValidState();
			base.OnDestroy();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			SetToggleGroup(m_Group, false);
			PlayEffect(true);
		}

		protected override void OnDisable()
		{
			SetToggleGroup(null, false);
			base.OnDisable();
		}

		void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
		{
			if (m_Group != null)
				m_Group.UnregisterToggle(this);
			if (setMemberValue)
				m_Group = newGroup;
			if (newGroup != null && IsActive())
				newGroup.RegisterToggle(this);
			if (newGroup != null && isOn && IsActive())
				newGroup.NotifyToggleOn(this);
		}

		public bool isOn
		{
			get { return m_IsOn; }
			set { Set(value); }
		}

		public void SetIsOnWithoutNotify(bool value)
		{
			Set(value, false);
		}

		void Set(bool value, bool sendCallback = true)
		{
			if (m_IsOn == value)
				return;
			m_IsOn = value;
			if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
			{
				if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this, sendCallback);
				}
			}
			PlayEffect(toggleTransition == ToggleTransition.None);
			if (sendCallback)
				onValueChanged.Invoke(m_IsOn);
		}

		void PlayEffect(bool instant)
		{
			if (graphic == null)
				return;
			graphic.CrossFadeAlpha(m_IsOn ? 1f : 0f, instant ? 0f : 0.1f, true);
		}

		protected override void Start()
		{
			PlayEffect(true);
		}

		void InternalToggle()
		{
			if (!IsActive() || !IsInteractable())
				return;
			isOn = !isOn;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			InternalToggle();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			InternalToggle();
		}
	}

	[DisallowMultipleComponent]
	public class ToggleGroup : UIBehaviour
	{
		[SerializeField]
		bool m_AllowSwitchOff;

		[NonSerialized]
		protected List<Toggle> m_Toggles = new List<Toggle>();

		protected ToggleGroup()
		{
		}

		public bool allowSwitchOff
		{
			get { return m_AllowSwitchOff; }
			set { m_AllowSwitchOff = value; }
		}

		protected override void Start()
		{
			EnsureValidState();
			base.Start();
		}

		protected override void OnEnable()
		{
			EnsureValidState();
			base.OnEnable();
		}

		void ValidateToggleIsInGroup(Toggle toggle)
		{
			if (toggle == null || !m_Toggles.Contains(toggle))
				throw new ArgumentException(string.Format("Toggle {0} is not part of ToggleGroup {1}", toggle, this));
		}

		public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
		{
			ValidateToggleIsInGroup(toggle);
			foreach (Toggle t in m_Toggles.ToArray())
			{
				if (t == toggle)
					continue;
				if (sendCallback)
					t.isOn = false;
				else
					t.SetIsOnWithoutNotify(false);
			}
		}

		public void UnregisterToggle(Toggle toggle)
		{
			m_Toggles.Remove(toggle);
		}

		public void RegisterToggle(Toggle toggle)
		{
			if (!m_Toggles.Contains(toggle))
				m_Toggles.Add(toggle);
		}

		public void EnsureValidState()
		{
			if (!allowSwitchOff && !AnyTogglesOn() && m_Toggles.Count != 0)
			{
				m_Toggles[0].isOn = true;
				NotifyToggleOn(m_Toggles[0]);
			}
			Toggle first = null;
			foreach (Toggle t in m_Toggles.ToArray())
			{
				if (!t.isOn)
					continue;
				if (first == null)
					first = t;
				else
					t.isOn = false;
			}
		}

		public bool AnyTogglesOn()
		{
			return m_Toggles.Find(x => x.isOn) != null;
		}
	}

	public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler, ICanvasElement
	{
		public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }

		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		[SerializeField]
		RectTransform m_FillRect;

		[SerializeField]
		RectTransform m_HandleRect;

		[SerializeField]
		Direction m_Direction = Direction.LeftToRight;

		[SerializeField]
		float m_MinValue;

		[SerializeField]
		float m_MaxValue = 1f;

		[SerializeField]
		bool m_WholeNumbers;

		[SerializeField]
		protected float m_Value;

		[SerializeField]
		SliderEvent m_OnValueChanged = new SliderEvent();

		protected Slider()
		{
		}

		public SliderEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		public Direction direction
		{
			get { return m_Direction; }
			set { m_Direction = value; UpdateVisuals(); }
		}

		public float minValue
		{
			get { return m_MinValue; }
			set
			{
				m_MinValue = value;
				Set(m_Value);
				UpdateVisuals();
			}
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set
			{
				m_MaxValue = value;
				Set(m_Value);
				UpdateVisuals();
			}
		}

		public bool wholeNumbers
		{
			get { return m_WholeNumbers; }
			set
			{
				m_WholeNumbers = value;
				Set(m_Value);
				UpdateVisuals();
			}
		}

		public virtual float value
		{
			get { return wholeNumbers ? Mathf.Round(m_Value) : m_Value; }
			set { Set(value); }
		}

		public float normalizedValue
		{
			get
			{
				if (Mathf.Approximately(minValue, maxValue))
					return 0f;
				return Mathf.InverseLerp(minValue, maxValue, value);
			}
			set { this.value = Mathf.Lerp(minValue, maxValue, value); }
		}

		protected float stepSize
		{
			get { return wholeNumbers ? 1f : (maxValue - minValue) * 0.1f; }
		}

		public virtual void Rebuild(CanvasUpdate executing)
		{
		}

		public virtual void LayoutComplete()
		{
		}

		public virtual void GraphicUpdateComplete()
		{
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			Set(m_Value, false);
			UpdateVisuals();
		}

		float ClampValue(float input)
		{
			float newValue = Mathf.Clamp(input, minValue, maxValue);
			if (wholeNumbers)
				newValue = Mathf.Round(newValue);
			return newValue;
		}

		protected virtual void Set(float input, bool sendCallback = true)
		{
			float newValue = ClampValue(input);
			if (m_Value == newValue)
				return;
			m_Value = newValue;
			UpdateVisuals();
			if (sendCallback)
				m_OnValueChanged.Invoke(newValue);
		}

		enum Axis { Horizontal = 0, Vertical = 1 }

		Axis axis
		{
			get { return m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft ? Axis.Horizontal : Axis.Vertical; }
		}

		bool reverseValue
		{
			get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; }
		}

		void UpdateVisuals()
		{
			int a = (int)axis;
			if (m_FillRect != null)
			{
				Vector2 anchorMin = Vector2.zero;
				Vector2 anchorMax = Vector2.one;
				if (reverseValue)
					anchorMin[a] = 1f - normalizedValue;
				else
					anchorMax[a] = normalizedValue;
				m_FillRect.anchorMin = anchorMin;
				m_FillRect.anchorMax = anchorMax;
			}
			if (m_HandleRect != null)
			{
				Vector2 anchorMin = Vector2.zero;
				Vector2 anchorMax = Vector2.one;
				float v = reverseValue ? 1f - normalizedValue : normalizedValue;
				anchorMin[a] = v;
				anchorMax[a] = v;
				m_HandleRect.anchorMin = anchorMin;
				m_HandleRect.anchorMax = anchorMax;
			}
		}

		public override void OnMove(AxisEventData eventData)
		{
			if (!IsActive() || !IsInteractable())
			{
				base.OnMove(eventData);
				return;
			}
			switch (eventData.moveDir)
			{
				case MoveDirection.Left:
					if (axis == Axis.Horizontal && FindSelectableOnLeft() == null)
						Set(reverseValue ? value + stepSize : value - stepSize);
					else
						base.OnMove(eventData);
					break;
				case MoveDirection.Right:
					if (axis == Axis.Horizontal && FindSelectableOnRight() == null)
						Set(reverseValue ? value - stepSize : value + stepSize);
					else
						base.OnMove(eventData);
					break;
				case MoveDirection.Up:
					if (axis == Axis.Vertical && FindSelectableOnUp() == null)
						Set(reverseValue ? value - stepSize : value + stepSize);
					else
						base.OnMove(eventData);
					break;
				case MoveDirection.Down:
					if (axis == Axis.Vertical && FindSelectableOnDown() == null)
						Set(reverseValue ? value + stepSize : value - stepSize);
					else
						base.OnMove(eventData);
					break;
			}
		}

		public override Selectable FindSelectableOnLeft()
		{
			if (navigation.mode == Navigation.Mode.Automatic && axis == Axis.Horizontal)
				return null;
			return base.FindSelectableOnLeft();
		}

		public override Selectable FindSelectableOnRight()
		{
			if (navigation.mode == Navigation.Mode.Automatic && axis == Axis.Horizontal)
				return null;
			return base.FindSelectableOnRight();
		}

		public override Selectable FindSelectableOnUp()
		{
			if (navigation.mode == Navigation.Mode.Automatic && axis == Axis.Vertical)
				return null;
			return base.FindSelectableOnUp();
		}

		public override Selectable FindSelectableOnDown()
		{
			if (navigation.mode == Navigation.Mode.Automatic && axis == Axis.Vertical)
				return null;
			return base.FindSelectableOnDown();
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
		}

		public virtual void OnInitializePotentialDrag(PointerEventData eventData)
		{
			eventData.useDragThreshold = false;
		}
	}

	public class Scrollbar : Selectable, IBeginDragHandler, IDragHandler, IInitializePotentialDragHandler, ICanvasElement
	{
		public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }

		[Serializable]
		public class ScrollEvent : UnityEvent<float>
		{
		}

		[SerializeField]
		RectTransform m_HandleRect;

		[SerializeField]
		Direction m_Direction = Direction.LeftToRight;

		[SerializeField]
		float m_Value;

		[SerializeField]
		float m_Size = 0.2f;

		[SerializeField]
		int m_NumberOfSteps;

		[SerializeField]
		ScrollEvent m_OnValueChanged = new ScrollEvent();

		protected Scrollbar()
		{
		}

		public Direction direction
		{
			get { return m_Direction; }
			set { m_Direction = value; UpdateVisuals(); }
		}

		public float value
		{
			get
			{
				float val = m_Value;
				if (m_NumberOfSteps > 1)
					val = Mathf.Round(val * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
				return val;
			}
			set { Set(value); }
		}

		public virtual void SetValueWithoutNotify(float input)
		{
			Set(input, false);
		}

		public float size
		{
			get { return m_Size; }
			set { m_Size = Mathf.Clamp01(value); UpdateVisuals(); }
		}

		float stepSize
		{
			get { return m_NumberOfSteps > 1 ? 1f / (m_NumberOfSteps - 1) : 0.1f; }
		}

		public virtual void Rebuild(CanvasUpdate executing)
		{
		}

		public virtual void LayoutComplete()
		{
		}

		public virtual void GraphicUpdateComplete()
		{
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			Set(m_Value, false);
			UpdateVisuals();
		}

		void Set(float input, bool sendCallback = true)
		{
			float currentValue = m_Value;
			m_Value = Mathf.Clamp01(input);
			if (currentValue == value)
				return;
			UpdateVisuals();
			if (sendCallback)
				m_OnValueChanged.Invoke(value);
		}

		int axis
		{
			get { return m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft ? 0 : 1; }
		}

		bool reverseValue
		{
			get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; }
		}

		void UpdateVisuals()
		{
			if (m_HandleRect == null)
				return;
			Vector2 anchorMin = Vector2.zero;
			Vector2 anchorMax = Vector2.one;
			float movement = Mathf.Clamp01(value) * (1f - size);
			if (reverseValue)
			{
				anchorMin[axis] = 1f - movement - size;
				anchorMax[axis] = 1f - movement;
			}
			else
			{
				anchorMin[axis] = movement;
				anchorMax[axis] = movement + size;
			}
			m_HandleRect.anchorMin = anchorMin;
			m_HandleRect.anchorMax = anchorMax;
		}

		public override void OnMove(AxisEventData eventData)
		{
			if (!IsActive() || !IsInteractable())
			{
				base.OnMove(eventData);
				return;
			}
			switch (eventData.moveDir)
			{
				case MoveDirection.Left:
					if (axis == 0 && FindSelectableOnLeft() == null)
						Set(Mathf.Clamp01(reverseValue ? value + stepSize : value - stepSize));
					else
						base.OnMove(eventData);
					break;
				case MoveDirection.Right:
					if (axis == 0 && FindSelectableOnRight() == null)
						Set(Mathf.Clamp01(reverseValue ? value - stepSize : value + stepSize));
					else
						base.OnMove(eventData);
					break;
				case MoveDirection.Up:
					if (axis == 1 && FindSelectableOnUp() == null)
						Set(Mathf.Clamp01(reverseValue ? value - stepSize : value + stepSize));
					else
						base.OnMove(eventData);
					break;
				case MoveDirection.Down:
					if (axis == 1 && FindSelectableOnDown() == null)
						Set(Mathf.Clamp01(reverseValue ? value + stepSize : value - stepSize));
					else
						base.OnMove(eventData);
					break;
			}
		}

		public override Selectable FindSelectableOnLeft()
		{
			if (navigation.mode == Navigation.Mode.Automatic && axis == 0)
				return null;
			return base.FindSelectableOnLeft();
		}

		public override Selectable FindSelectableOnRight()
		{
			if (navigation.mode == Navigation.Mode.Automatic && axis == 0)
				return null;
			return base.FindSelectableOnRight();
		}

		public override Selectable FindSelectableOnUp()
		{
			if (navigation.mode == Navigation.Mode.Automatic && axis == 1)
				return null;
			return base.FindSelectableOnUp();
		}

		public override Selectable FindSelectableOnDown()
		{
			if (navigation.mode == Navigation.Mode.Automatic && axis == 1)
				return null;
			return base.FindSelectableOnDown();
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
		}

		public virtual void OnInitializePotentialDrag(PointerEventData eventData)
		{
			eventData.useDragThreshold = false;
		}
	}
}
