// Stand-in of the Unity engine: UnityEngine.UI Selectable with navigation, colour/sprite/animation transitions and its settings.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct Navigation : IEquatable<Navigation>
	{
		[Flags]
		public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }

		[SerializeField]
		Mode m_Mode;

		[SerializeField]
		bool m_WrapAround;

		[SerializeField]
		Selectable m_SelectOnUp;

		[SerializeField]
		Selectable m_SelectOnDown;

		[SerializeField]
		Selectable m_SelectOnLeft;

		[SerializeField]
		Selectable m_SelectOnRight;

		public Mode mode { get { return m_Mode; } set { m_Mode = value; } }

		public bool wrapAround { get { return m_WrapAround; } set { m_WrapAround = value; } }

		public Selectable selectOnUp { get { return m_SelectOnUp; } set { m_SelectOnUp = value; } }

		public Selectable selectOnDown { get { return m_SelectOnDown; } set { m_SelectOnDown = value; } }

		public Selectable selectOnLeft { get { return m_SelectOnLeft; } set { m_SelectOnLeft = value; } }

		public Selectable selectOnRight { get { return m_SelectOnRight; } set { m_SelectOnRight = value; } }

		public static Navigation defaultNavigation
		{
			get
			{
				Navigation n = new Navigation();
				n.m_Mode = Mode.Automatic;
				n.m_WrapAround = false;
				return n;
			}
		}

		public bool Equals(Navigation other)
		{
			return mode == other.mode && selectOnUp == other.selectOnUp && selectOnDown == other.selectOnDown && selectOnLeft == other.selectOnLeft && selectOnRight == other.selectOnRight;
		}
	}

	[Serializable]
	public struct ColorBlock : IEquatable<ColorBlock>
	{
		[SerializeField]
		Color m_NormalColor;

		[SerializeField]
		Color m_HighlightedColor;

		[SerializeField]
		Color m_PressedColor;

		[SerializeField]
		Color m_SelectedColor;

		[SerializeField]
		Color m_DisabledColor;

		[SerializeField]
		float m_ColorMultiplier;

		[SerializeField]
		float m_FadeDuration;

		public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }

		public Color highlightedColor { get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }

		public Color pressedColor { get { return m_PressedColor; } set { m_PressedColor = value; } }

		public Color selectedColor { get { return m_SelectedColor; } set { m_SelectedColor = value; } }

		public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }

		public float colorMultiplier { get { return m_ColorMultiplier; } set { m_ColorMultiplier = value; } }

		public float fadeDuration { get { return m_FadeDuration; } set { m_FadeDuration = value; } }

		public static ColorBlock defaultColorBlock
		{
			get
			{
				ColorBlock c = new ColorBlock();
				c.m_NormalColor = new Color32(255, 255, 255, 255);
				c.m_HighlightedColor = new Color32(245, 245, 245, 255);
				c.m_PressedColor = new Color32(200, 200, 200, 255);
				c.m_SelectedColor = new Color32(245, 245, 245, 255);
				c.m_DisabledColor = new Color32(200, 200, 200, 128);
				c.m_ColorMultiplier = 1f;
				c.m_FadeDuration = 0.1f;
				return c;
			}
		}

		public bool Equals(ColorBlock other)
		{
			return normalColor == other.normalColor && highlightedColor == other.highlightedColor && pressedColor == other.pressedColor && selectedColor == other.selectedColor && disabledColor == other.disabledColor && colorMultiplier == other.colorMultiplier && fadeDuration == other.fadeDuration;
		}
	}

	[Serializable]
	public struct SpriteState : IEquatable<SpriteState>
	{
		[SerializeField]
		Sprite m_HighlightedSprite;

		[SerializeField]
		Sprite m_PressedSprite;

		[SerializeField]
		Sprite m_SelectedSprite;

		[SerializeField]
		Sprite m_DisabledSprite;

		public Sprite highlightedSprite { get { return m_HighlightedSprite; } set { m_HighlightedSprite = value; } }

		public Sprite pressedSprite { get { return m_PressedSprite; } set { m_PressedSprite = value; } }

		public Sprite selectedSprite { get { return m_SelectedSprite; } set { m_SelectedSprite = value; } }

		public Sprite disabledSprite { get { return m_DisabledSprite; } set { m_DisabledSprite = value; } }

		public bool Equals(SpriteState other)
		{
			return highlightedSprite == other.highlightedSprite && pressedSprite == other.pressedSprite && selectedSprite == other.selectedSprite && disabledSprite == other.disabledSprite;
		}
	}

	[Serializable]
	public class AnimationTriggers
	{
		[SerializeField]
		string m_NormalTrigger = "Normal";

		[SerializeField]
		string m_HighlightedTrigger = "Highlighted";

		[SerializeField]
		string m_PressedTrigger = "Pressed";

		[SerializeField]
		string m_SelectedTrigger = "Selected";

		[SerializeField]
		string m_DisabledTrigger = "Disabled";

		public string normalTrigger { get { return m_NormalTrigger; } set { m_NormalTrigger = value; } }

		public string highlightedTrigger { get { return m_HighlightedTrigger; } set { m_HighlightedTrigger = value; } }

		public string pressedTrigger { get { return m_PressedTrigger; } set { m_PressedTrigger = value; } }

		public string selectedTrigger { get { return m_SelectedTrigger; } set { m_SelectedTrigger = value; } }

		public string disabledTrigger { get { return m_DisabledTrigger; } set { m_DisabledTrigger = value; } }
	}

	public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition { None = 0, ColorTint = 1, SpriteSwap = 2, Animation = 3 }

		protected enum SelectionState { Normal = 0, Highlighted = 1, Pressed = 2, Selected = 3, Disabled = 4 }

		protected static Selectable[] s_Selectables = new Selectable[10];
		protected static int s_SelectableCount = 0;

		[SerializeField]
		Navigation m_Navigation = Navigation.defaultNavigation;

		[SerializeField]
		Transition m_Transition = Transition.ColorTint;

		[SerializeField]
		ColorBlock m_Colors = ColorBlock.defaultColorBlock;

		[SerializeField]
		SpriteState m_SpriteState;

		[SerializeField]
		AnimationTriggers m_AnimationTriggers = new AnimationTriggers();

		[SerializeField]
		bool m_Interactable = true;

		[SerializeField]
		Graphic m_TargetGraphic;

		[NonSerialized]
		int m_CurrentIndex = -1;

		[NonSerialized]
		bool m_EnableCalled;

		protected Selectable()
		{
		}

		internal static void ResetAll()
		{
			s_Selectables = new Selectable[10];
			s_SelectableCount = 0;
		}

		public Navigation navigation
		{
			get { return m_Navigation; }
			set
			{
				m_Navigation = value;
				OnSetProperty();
			}
		}

		public Transition transition
		{
			get { return m_Transition; }
			set
			{
				m_Transition = value;
				OnSetProperty();
			}
		}

		public ColorBlock colors
		{
			get { return m_Colors; }
			set
			{
				m_Colors = value;
				OnSetProperty();
			}
		}

		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value)
					return;
				m_Interactable = value;
				if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
					EventSystem.current.SetSelectedGameObject(null);
				OnSetProperty();
			}
		}

		bool isPointerInside { get; set; }

		bool isPointerDown { get; set; }

		bool hasSelection { get; set; }

		public Image image
		{
			get { return m_TargetGraphic as Image; }
			set { m_TargetGraphic = value; }
		}

		public Animator animator
		{
			get { return GetComponent<Animator>(); }
		}

		protected override void Awake()
		{
			if (m_TargetGraphic == null)
				m_TargetGraphic = GetComponent<Graphic>();
		}

		public virtual bool IsInteractable()
		{
			return m_Interactable && CanvasGroup.AllowsInteraction(gameObject);
		}

		protected override void OnEnable()
		{
			if (m_EnableCalled)
				return;
			base.OnEnable();
			if (s_SelectableCount == s_Selectables.Length)
			{
				Selectable[] temp = new Selectable[s_Selectables.Length * 2];
				Array.Copy(s_Selectables, temp, s_Selectables.Length);
				s_Selectables = temp;
			}
			if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
				hasSelection = true;
			m_CurrentIndex = s_SelectableCount;
			s_Selectables[m_CurrentIndex] = this;
			s_SelectableCount++;
			isPointerDown = false;
			DoStateTransition(currentSelectionState, true);
			m_EnableCalled = true;
		}

		void OnSetProperty()
		{
			if (isActiveAndEnabled)
				DoStateTransition(currentSelectionState, false);
		}

		protected override void OnDisable()
		{
			if (!m_EnableCalled)
				return;
			s_SelectableCount--;
			if (m_CurrentIndex >= 0 && m_CurrentIndex <= s_SelectableCount)
			{
				s_Selectables[s_SelectableCount].m_CurrentIndex = m_CurrentIndex;
				s_Selectables[m_CurrentIndex] = s_Selectables[s_SelectableCount];
			}
			if (s_SelectableCount >= 0 && s_SelectableCount < s_Selectables.Length)
				s_Selectables[s_SelectableCount] = null;
			m_CurrentIndex = -1;
			InstantClearState();
			base.OnDisable();
			m_EnableCalled = false;
		}

		protected SelectionState currentSelectionState
		{
			get
			{
				if (!IsInteractable())
					return SelectionState.Disabled;
				if (isPointerDown)
					return SelectionState.Pressed;
				if (hasSelection)
					return SelectionState.Selected;
				if (isPointerInside)
					return SelectionState.Highlighted;
				return SelectionState.Normal;
			}
		}

		protected virtual void InstantClearState()
		{
			string triggerName = m_AnimationTriggers.normalTrigger;
			isPointerInside = false;
			isPointerDown = false;
			hasSelection = false;
			switch (m_Transition)
			{
				case Transition.ColorTint:
					StartColorTween(Color.white, true);
					break;
				case Transition.SpriteSwap:
					DoSpriteSwap(null);
					break;
				case Transition.Animation:
					TriggerAnimation(triggerName);
					break;
			}
		}

		protected virtual void DoStateTransition(SelectionState state, bool instant)
		{
			if (!gameObject.activeInHierarchy)
				return;
			Color tintColor;
			Sprite transitionSprite;
			string triggerName;
			switch (state)
			{
				case SelectionState.Highlighted:
					tintColor = m_Colors.highlightedColor;
					transitionSprite = m_SpriteState.highlightedSprite;
					triggerName = m_AnimationTriggers.highlightedTrigger;
					break;
				case SelectionState.Pressed:
					tintColor = m_Colors.pressedColor;
					transitionSprite = m_SpriteState.pressedSprite;
					triggerName = m_AnimationTriggers.pressedTrigger;
					break;
				case SelectionState.Selected:
					tintColor = m_Colors.selectedColor;
					transitionSprite = m_SpriteState.selectedSprite;
					triggerName = m_AnimationTriggers.selectedTrigger;
					break;
				case SelectionState.Disabled:
					tintColor = m_Colors.disabledColor;
					transitionSprite = m_SpriteState.disabledSprite;
					triggerName = m_AnimationTriggers.disabledTrigger;
					break;
				default:
					tintColor = m_Colors.normalColor;
					transitionSprite = null;
					triggerName = m_AnimationTriggers.normalTrigger;
					break;
			}
			switch (m_Transition)
			{
				case Transition.ColorTint:
					StartColorTween(tintColor * m_Colors.colorMultiplier, instant);
					break;
				case Transition.SpriteSwap:
					DoSpriteSwap(transitionSprite);
					break;
				case Transition.Animation:
					TriggerAnimation(triggerName);
					break;
			}
		}

		void StartColorTween(Color targetColor, bool instant)
		{
			if (m_TargetGraphic == null)
				return;
			m_TargetGraphic.CrossFadeColor(targetColor, instant ? 0f : m_Colors.fadeDuration, true, true);
		}

		void DoSpriteSwap(Sprite newSprite)
		{
			if (image == null)
				return;
			image.overrideSprite = newSprite;
		}

		void TriggerAnimation(string triggername)
		{
			Animator a = animator;
			if (m_Transition != Transition.Animation || a == null || !a.isActiveAndEnabled || string.IsNullOrEmpty(triggername))
				return;
			a.ResetTrigger(m_AnimationTriggers.normalTrigger);
			a.ResetTrigger(m_AnimationTriggers.highlightedTrigger);
			a.ResetTrigger(m_AnimationTriggers.pressedTrigger);
			a.ResetTrigger(m_AnimationTriggers.selectedTrigger);
			a.ResetTrigger(m_AnimationTriggers.disabledTrigger);
			a.SetTrigger(triggername);
		}

		void EvaluateAndTransitionToSelectionState()
		{
			if (!IsActive() || !IsInteractable())
				return;
			DoStateTransition(currentSelectionState, false);
		}

		static Vector3 GetPointOnRectEdge(RectTransform rect, Vector2 dir)
		{
			if (rect == null)
				return Vector3.zero;
			if (dir != Vector2.zero)
				dir /= Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y));
			Rect r = rect.rect;
			dir = r.center + Vector2.Scale(r.size, dir * 0.5f);
			return dir;
		}

		public Selectable FindSelectable(Vector3 dir)
		{
			dir = dir.normalized;
			Vector3 localDir = Quaternion.Inverse(transform.rotation) * dir;
			Vector3 pos = transform.TransformPoint(GetPointOnRectEdge(transform as RectTransform, localDir));
			float maxScore = float.NegativeInfinity;
			float maxFurthestScore = float.NegativeInfinity;
			bool wantsWrapAround = navigation.wrapAround && (m_Navigation.mode == Navigation.Mode.Vertical || m_Navigation.mode == Navigation.Mode.Horizontal);
			Selectable bestPick = null;
			Selectable bestFurthestPick = null;
			for (int i = 0; i < s_SelectableCount; ++i)
			{
				Selectable sel = s_Selectables[i];
				if (sel == this || sel == null)
					continue;
				if (!sel.IsInteractable() || sel.navigation.mode == Navigation.Mode.None)
					continue;
				RectTransform selRect = sel.transform as RectTransform;
				Vector3 selCenter = selRect != null ? (Vector3)selRect.rect.center : Vector3.zero;
				Vector3 myVector = sel.transform.TransformPoint(selCenter) - pos;
				float dot = Vector3.Dot(dir, myVector);
				if (wantsWrapAround && dot < 0f)
				{
					float furthestScore = -dot * myVector.sqrMagnitude;
					if (furthestScore > maxFurthestScore)
					{
						maxFurthestScore = furthestScore;
						bestFurthestPick = sel;
					}
					continue;
				}
				if (dot <= 0f)
					continue;
				float score = dot / myVector.sqrMagnitude;
				if (score > maxScore)
				{
					maxScore = score;
					bestPick = sel;
				}
			}
			if (wantsWrapAround && bestPick == null)
				return bestFurthestPick;
			return bestPick;
		}

		public virtual Selectable FindSelectableOnLeft()
		{
			if (m_Navigation.mode == Navigation.Mode.Explicit)
				return m_Navigation.selectOnLeft;
			if ((m_Navigation.mode & Navigation.Mode.Horizontal) != 0)
				return FindSelectable(transform.rotation * Vector3.left);
			return null;
		}

		public virtual Selectable FindSelectableOnRight()
		{
			if (m_Navigation.mode == Navigation.Mode.Explicit)
				return m_Navigation.selectOnRight;
			if ((m_Navigation.mode & Navigation.Mode.Horizontal) != 0)
				return FindSelectable(transform.rotation * Vector3.right);
			return null;
		}

		public virtual Selectable FindSelectableOnUp()
		{
			if (m_Navigation.mode == Navigation.Mode.Explicit)
				return m_Navigation.selectOnUp;
			if ((m_Navigation.mode & Navigation.Mode.Vertical) != 0)
				return FindSelectable(transform.rotation * Vector3.up);
			return null;
		}

		public virtual Selectable FindSelectableOnDown()
		{
			if (m_Navigation.mode == Navigation.Mode.Explicit)
				return m_Navigation.selectOnDown;
			if ((m_Navigation.mode & Navigation.Mode.Vertical) != 0)
				return FindSelectable(transform.rotation * Vector3.down);
			return null;
		}

		void Navigate(AxisEventData eventData, Selectable sel)
		{
			if (sel != null && sel.IsActive())
				eventData.selectedObject = sel.gameObject;
		}

		public virtual void OnMove(AxisEventData eventData)
		{
			switch (eventData.moveDir)
			{
				case MoveDirection.Right:
					Navigate(eventData, FindSelectableOnRight());
					break;
				case MoveDirection.Up:
					Navigate(eventData, FindSelectableOnUp());
					break;
				case MoveDirection.Left:
					Navigate(eventData, FindSelectableOnLeft());
					break;
				case MoveDirection.Down:
					Navigate(eventData, FindSelectableOnDown());
					break;
			}
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			if (IsInteractable() && navigation.mode != Navigation.Mode.None && EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(gameObject, eventData);
			isPointerDown = true;
			EvaluateAndTransitionToSelectionState();
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			isPointerDown = false;
			EvaluateAndTransitionToSelectionState();
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			isPointerInside = true;
			EvaluateAndTransitionToSelectionState();
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
			isPointerInside = false;
			EvaluateAndTransitionToSelectionState();
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
			hasSelection = true;
			EvaluateAndTransitionToSelectionState();
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
			hasSelection = false;
			EvaluateAndTransitionToSelectionState();
		}

		public virtual void Select()
		{
			if (EventSystem.current == null || EventSystem.current.alreadySelecting)
				return;
			EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}
}
