/*
 * Runs a stack of modal dialogs ordered by priority, where the last entry in the list is the one
 * on screen. Show queues a message; for the first one it saves the UI selection, blocks the pause
 * menu and opens the view. The view's delegate callbacks then enable this component, so Update can
 * poll the top message's player for submit or cancel, run that answer's action and, when
 * auto-dismissing, remove the message. Hide pops from the top; once the stack is empty the view
 * closes, and its hidden callback restores the selection, dispatches MessageBoxHiddenEvent and
 * allows pausing again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A copy of these settings is stored with each message, so changing an instance after passing it
/// to Show does not affect a message that is already queued.
/// </summary>
public class MessageBoxParams
{
	public MessageAnswer negativeAnswer = MessageAnswer.No;
	public MessageAnswer neutralAnswer = MessageAnswer.NotShown;
	public MessageAnswer positiveAnswer;
	public PlayerType inputPlayer;
	public bool autoDismiss = true;
	// Higher priority dialogs will go on top of lower priority dialogs.
	public int priority = MessageBoxController.kDefaultPriority;
}

public class MessageBoxController : DestroyableMonoBehaviourSingleton<MessageBoxController>, IUIViewControllerDelegate
{
	public const int kDefaultPriority = 100;

	public UIViewController mMessageBoxViewController;
	public GameObject mPositiveAnswerPanel;
	public GameObject mNegativeAnswerPanel;
	public GameObject mNeutralAnswerPanel;
    public AK.Wwise.Event AKMessgaeBoxOpen;
    public AK.Wwise.Event AKMessgaeBoxClose;
    public AK.Wwise.Event AKMessgaeBoxUpdate;
    public UITextController m_questionText;

	private LocalisationHelper mPositiveAnswerText;
	private LocalisationHelper mNegativeAnswerText;
	private LocalisationHelper mNeutralAnswerText;

	[SerializeField]
	private TextData m_textData;
    private LocalisationGameUtility mConversationUtility;

	private GameObject m_lastSelectedGameObject;
	//Used to stop the Return key press used to activate the MessageBox from being used to submit the new MessageBox.
	private bool m_inputDelay;
	private bool m_submitPressed;
	private bool m_cancelPressed;
	private Canvas mCanvas;

	/// <summary>
	/// Kept in ascending priority order, so the last element is the message shown and answered.
	/// </summary>
	private List<MessageData> m_messageStack = new List<MessageData>();

	public bool isEmpty { get { return m_messageStack.Count == 0; } }

	private class MessageData
	{
		public MessageBoxParams parameters = new MessageBoxParams();
		public string questionText = string.Empty;
		public UnityAction positiveAction;
		public UnityAction negativeAction;
	}

	/// <summary>
	/// Both the canvas and this component start off; the component is only switched on by
	/// OnUIViewControllerShown, so no input is polled before the view appears.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		if (mPositiveAnswerPanel != null)
		{
			mPositiveAnswerText = mPositiveAnswerPanel.GetComponentInChildrenWithAssert<LocalisationHelper>();
		}
		if (mNegativeAnswerPanel != null)
		{
			mNegativeAnswerText = mNegativeAnswerPanel.GetComponentInChildrenWithAssert<LocalisationHelper>();
		}
		if (mNeutralAnswerPanel != null)
		{
			mNeutralAnswerText = mNeutralAnswerPanel.GetComponentInChildrenWithAssert<LocalisationHelper>();
		}

		mMessageBoxViewController = this.GetComponentInChildrenWithAssert<UIViewController>();
		mMessageBoxViewController.UIViewControllerDelegate = this;

		mCanvas = this.GetComponentWithAssert<Canvas>();
		mCanvas.enabled = false;

		enabled = false;
	}

	/// <summary>
	/// Input flags read at the end of one frame are acted on at the start of the next, so an answer
	/// fires one frame after its button press.
	/// </summary>
	private void Update()
	{
		if (m_messageStack.Count == 0)
		{
			return;
		}

		// Show sets this delay, so the frame in which a message is queued reads no input and its
		// first answer comes from a later press.
		if (m_inputDelay)
		{
			m_inputDelay = false;
			return;
		}

		MessageData topMessage = GetTopMessage();
		if (topMessage != null)
		{
			if (m_submitPressed)
			{
				OnSubmit(topMessage);
			}
			else if (m_cancelPressed)
			{
				OnCancel(topMessage);
			}

			// Reading input after the answer step overwrites both flags with this frame's presses,
			// so a press is never acted on twice.
			Rewired.Player input = SystemManager.instance.GetInput(topMessage.parameters.inputPlayer);
			if (input != null)
			{
				m_submitPressed = input.GetButtonDown(RewiredConsts.Action.MenuSubmit);
				m_cancelPressed = input.GetButtonDown(RewiredConsts.Action.MenuCancel);
			}
		}
	}

    public void Show(MessageBoxText text, UnityAction yesAction, UnityAction noAction = null, MessageBoxParams parameters = null)
    {
        if (mConversationUtility == null)
        {
			mConversationUtility = new LocalisationGameUtility(m_textData);
        }

        // The enum value is used as a row index and is clamped into the text table; with 10
        // entries, index 12 becomes 9 and -3 becomes 0.
        int messageIndex = (int)text;
        if (messageIndex < 0)
        {
            messageIndex = 0;
        }
        else if (messageIndex >= mConversationUtility.Count)
        {
            messageIndex = mConversationUtility.Count - 1;
        }
        
        Show(mConversationUtility.GetText(messageIndex, PlayerType.MainPlayer), yesAction, noAction, parameters);
    }

	/// <summary>
	/// Every call dispatches MessageBoxShownEvent, even when the new message ends up under a higher
	/// priority one and is not yet visible.
	/// </summary>
	public void Show(string text, UnityAction yesAction, UnityAction noAction = null, MessageBoxParams parameters = null)
	{
        EventDispatcher<MessageBoxShownEvent>.Dispatch();

		// With no parameters passed, the defaults apply: negative answer No, neutral answer
		// hidden, auto-dismiss on, priority 100.
		MessageBoxParams parametersCopy = new MessageBoxParams();
		if (parameters != null)
		{
			// Can't just set parametersCopy = parameters, we need to make sure that we don't have
			// any null values.
			parametersCopy.autoDismiss = parameters.autoDismiss;
			parametersCopy.inputPlayer = parameters.inputPlayer;
			parametersCopy.negativeAnswer = parameters.negativeAnswer;
			parametersCopy.positiveAnswer = parameters.positiveAnswer;
			parametersCopy.neutralAnswer = parameters.neutralAnswer;
			parametersCopy.priority = parameters.priority;
		}

		// Only the first message saves the selection and disables pausing;
		// OnUIViewControllerHidden undoes both once the stack has emptied.
		if (m_messageStack.Count == 0)
		{
			EventSystem eventSystem = EventSystem.current;
			if (eventSystem != null)
			{
				m_lastSelectedGameObject = eventSystem.currentSelectedGameObject;
				eventSystem.SetSelectedGameObject(gameObject);
			}

            PauseMenuControllerBase.DisablePause();

			mMessageBoxViewController.Show(false);
            AKMessgaeBoxOpen.Post(this.gameObject);
		}

		MessageData messageData = new MessageData();
		messageData.parameters = parametersCopy;
		messageData.questionText = text;
		messageData.positiveAction = yesAction;
		messageData.negativeAction = noAction;

		// Searches for the first entry with a strictly higher priority. With priorities [100,
		// 200], a new 100 goes in at index 1, giving [100, 100, 200], and 200 stays on top. A new
		// 300 finds no such entry and is appended.
		int insertIndex = 0;
		for (insertIndex = 0; insertIndex < m_messageStack.Count; ++insertIndex)
		{
			// If we should insert a higher prioriy message above a lower priority message.
			if (m_messageStack[insertIndex].parameters.priority > parametersCopy.priority)
			{
				break;
			}
		}

		// If we are inserting a higher priority message, push it up.
		if (insertIndex <= m_messageStack.Count - 1)
		{
			// The new message sits under a higher priority one, so the visible dialog and its
			// input state are left as they are.
			m_messageStack.Insert(insertIndex, messageData);
		}
		else
		{
			// The appended message becomes the top one, so any press read for the previous message
			// is discarded before it could answer this one.
			m_messageStack.Add(messageData);
			m_submitPressed = false;
			m_cancelPressed = false;
			if (m_messageStack.Count == 1)
			{
				// The first message fills the content directly. For later ones, the update
				// animation calls OnUIViewControllerUpdateContent to refresh the text.
				UpdateMessageBox();
			}
			else
			{
				mMessageBoxViewController.PlayUpdateAnimation();
                AKMessgaeBoxUpdate.Post( this.gameObject);
			}
		}
		m_inputDelay = true;
	}

	/// <summary>
	/// Always removes the last, visible message, whichever message the caller meant.
	/// </summary>
	public void Hide()
	{
		if (m_messageStack.Count > 0)
		{
			m_messageStack.RemoveAt(m_messageStack.Count - 1);
			m_submitPressed = false;
			m_cancelPressed = false;
		}

		if (m_messageStack.Count == 0)
		{
			mMessageBoxViewController.Hide(false);
            AKMessgaeBoxClose.Post(this.gameObject);
			enabled = false;
		}
		else
		{
			mMessageBoxViewController.PlayUpdateAnimation();
            AKMessgaeBoxUpdate.Post(this.gameObject);
		}
	}

	// An answer's action may show a follow-up message on top; the answered message is the one hidden.
	private void HideAnswered(MessageData message)
	{
		// Moving the answered message to the end means Hide removes it and not a follow-up message
		// its action may have pushed on top.
		if (m_messageStack.Remove(message))
		{
			m_messageStack.Add(message);
		}
		Hide();
	}

	/// <summary>
	/// The flag is cleared first, so a re-entrant Show from the action starts with clean input.
	/// </summary>
	private void OnCancel(MessageData message)
	{
		m_cancelPressed = false;
		if (message == null)
		{
			return;
		}

		if (message.negativeAction != null)
		{
			message.negativeAction();
		}
		if (message.parameters.autoDismiss)
		{
			HideAnswered(message);
		}
	}

	private void OnSubmit(MessageData message)
	{
		m_submitPressed = false;
		if (message == null)
		{
			return;
		}
		if (message.positiveAction != null)
		{
			message.positiveAction();
		}
		if (message.parameters.autoDismiss)
		{
			HideAnswered(message);
		}
	}

	private MessageData GetTopMessage()
	{
		int stackIndex = m_messageStack.Count - 1;
		return stackIndex >= 0 ? m_messageStack[stackIndex] : null;
	}

	/// <summary>
	/// Each answer panel is hidden when its answer is NotShown; otherwise the answer's enum value
	/// becomes the label's text index.
	/// </summary>
	private void UpdateMessageBox()
	{
		MessageData topMessage = GetTopMessage();
		if (topMessage == null)
		{
			return;
		}

		m_questionText.Text = topMessage.questionText;

		if (mPositiveAnswerPanel != null)
		{
			bool positiveAnswerShouldBeShown = topMessage.parameters.positiveAnswer != MessageAnswer.NotShown;
			mPositiveAnswerPanel.SetActive(positiveAnswerShouldBeShown);
			if (positiveAnswerShouldBeShown)
			{
				mPositiveAnswerText.textIndex = (int)topMessage.parameters.positiveAnswer;
				mPositiveAnswerText.UpdateText();
			}
		}

		if (mNegativeAnswerPanel != null)
		{
			bool negativeAnswerShouldBeShown = topMessage.parameters.negativeAnswer != MessageAnswer.NotShown;
			mNegativeAnswerPanel.SetActive(negativeAnswerShouldBeShown);
			if (negativeAnswerShouldBeShown)
			{
				mNegativeAnswerText.textIndex = (int)topMessage.parameters.negativeAnswer;
				mNegativeAnswerText.UpdateText();
			}
		}
		
		if (mNeutralAnswerPanel != null)
		{
			bool neutralAnswerPanel = topMessage.parameters.neutralAnswer != MessageAnswer.NotShown;
			mNeutralAnswerPanel.SetActive(neutralAnswerPanel);
			if (neutralAnswerPanel)
			{
				mNeutralAnswerText.textIndex = (int)topMessage.parameters.neutralAnswer;
				mNeutralAnswerText.UpdateText();
			}
		}
	}

	/// <summary>
	/// This is only intended to be used in tests, use Hide otherwise.
	/// </summary>
	public void ClearAllMessages()
	{
		// Clearing first makes Hide take its empty branch, which closes the view and disables this
		// component.
		m_messageStack.Clear();
		Hide();
	}

	public void OnUIViewControllerShown(UIViewController viewController)
	{
		enabled = true;
	}

	/// <summary>
	/// Runs once the hide finishes, balancing the DisablePause done when the first message was
	/// shown.
	/// </summary>
	public void OnUIViewControllerHidden(UIViewController viewController)
	{
		EventSystem.current.SetSelectedGameObject(m_lastSelectedGameObject);
		EventDispatcher<MessageBoxHiddenEvent>.Dispatch();
		PauseMenuControllerBase.EnablePause();
	}

	/// <summary>
	/// The canvas renders only while the view reports itself visible, which covers the show and
	/// hide animations.
	/// </summary>
	public void OnUIViewControllerVisibilityChanged(UIViewController viewController)
	{
		mCanvas.enabled = mMessageBoxViewController.IsVisible;
	}

	public void OnUIViewControllerUpdateContent(UIViewController viewController)
	{
		UpdateMessageBox();
	}
}
