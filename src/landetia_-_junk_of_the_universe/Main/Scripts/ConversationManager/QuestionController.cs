/*
 * Shows an accept/decline prompt and reports the player's choice. The prompt starts hidden.
 * EnableDialog switches both the root object and this component, so Update only polls input while
 * the prompt is shown. Each time the component is enabled outside of pause, a selectionDelay timer
 * restarts and input is ignored until it runs out. Accept or decline then hides the prompt and
 * dispatches ConversationOptionPicked with the chosen option.
 */
using UnityEngine;
using static ConversationManager;

public class QuestionController : MonoBehaviour
{
    public static QuestionController instance = null;
    public GameObject root;
    public Canvas canvas;
    public float selectionDelay;
    private Timer mSelectionDelayTimer;
    public bool visible
    {
        get { return root.activeSelf; }
        set { root.SetActive(value); }
    }

    void Awake()
    {
        instance = this;
        mSelectionDelayTimer = new Timer();
    }

    void Start()
    {
        EnableDialog(false);
    }

    void Update()
    {
        // Presses during the delay are dropped, not queued.
        if (mSelectionDelayTimer.IsRunning())
        {
            mSelectionDelayTimer.Update();
        }
        else
        {
            var input = SystemManager.instance.GetInput(PlayerType.AnyInput);
            // Accept is checked first, so a frame with both buttons down counts as accept.
            if (input.GetButtonDown(FFInputID.CONV_ACCEPT))
            {
                AcceptPressed();
            }
            else if (input.GetButtonDown(FFInputID.CONV_DECLINE))
            {
                DeclinePressed();
            }
        }
    }

    public void EnableDialog(bool enable)
    {
        visible = enable;
        enabled = enable;
    }

    void AcceptPressed()
    {
        EnableDialog(false);
        EventDispatcher<ConversationOptionPicked>.Dispatch(new ConversationOptionPicked(Conversation.DialogOption.Accept));
    }

    void DeclinePressed()
    {
        EnableDialog(false);
        EventDispatcher<ConversationOptionPicked>.Dispatch(new ConversationOptionPicked(Conversation.DialogOption.Decline));
    }

    void OnEnable()
    {
        // While paused, the timer is left as it was instead of being restarted.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        mSelectionDelayTimer.TimeLimit = selectionDelay;
        mSelectionDelayTimer.ResetAndStartTimer();
    }

    public bool IsQuestionVisible()
    {
        return visible;
    }
}
