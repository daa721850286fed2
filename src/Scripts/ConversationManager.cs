/*
 * Runs speech-bubble dialog. StartConversation builds a Conversation, appends it to
 * mActiveConversations, cancels any queued conversation of lower priority and starts its
 * UpdateEnumerator coroutine. That coroutine drives a status state machine until Done, then
 * removes the conversation from the list. Each page is shown by SetTextItem, which parses
 * bracketed commands on the text item, picks a bubble prefab, takes it from the pool, hands it to
 * the actor controller, may build choice buttons, plays Wwise audio and fades the text in. Update
 * turns player input into the interact and skipConversation flags the coroutines read, and enables
 * the canvas only while a conversation is queued. Timeline conversations do not step through pages
 * and show whatever page ChangeText last requested.
 */
using AK;
using Rewired;
using ParadoxNotion.Design;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ConversationManager : DestroyableMonoBehaviourSingleton<ConversationManager>, IUICanvasSortOrderOverride
{
    /// <summary>
    /// Tuning picked per scene type by GetProcessSetup. autoProgressTime is in scaled seconds,
    /// fadeSpeed is fade units per unscaled second, and defaultWidth is used when a line has no
    /// [width:N] command.
    /// </summary>
    [System.Serializable]
    public class ProcessSetup
    {
        public float autoProgressTime = 3f;
        public float fadeSpeed = 20f;
        public int fadeSize = 5; // The width of the fade in blocks
        public int defaultWidth = 512;
    }
    /// <summary>
    /// One dialog in progress. As a CustomYieldInstruction it can be yielded from a coroutine,
    /// which resumes once the status reaches KeepVisible or Done.
    /// </summary>
    public class Conversation : CustomYieldInstruction
    {
        public enum Orientation
        {
            Left,
            Right,
            Centre
        }

        public enum Priority
        {
            Background, // e.g. intro screens, ambient 3D voices
            Cutscene,   // e.g. in-game sequences without controlling the player
            Conversation, // e.g. NPC conversations
        }
        
        public enum Progression
        {
            Button,                   // Text can only be progressed by a button press
            Automatic,                // Text progresses after data 'autoProgressTime' public float
            Never,                    // text never progresses
            ButtonRemainShown,        // text progresses with a button press and remains visible after the last text item has been shown
            Selection,                // text progresses with a button press and shows a selection of choices
            Timeline,                 // text progresses with timeline changes
        }

        /// <summary>
        /// Paged conversations go from Waiting to Running, then to Stopped, KeepVisible or
        /// Finished; UpdateEnumerator tears Stopped and Finished down to Done. Timeline
        /// conversations alternate between TimelineIdle and TimelineChange instead.
        /// </summary>
        public enum Status
        {
            Waiting, // Waiting to start the process
            Running, // Currently working through the pages of dialog
            Stopped, // conversation has been stopped
            Finished, // Conversation has finished
            KeepVisible, // Finished conversation but keep the last piece of dialog visible
            Done, // When the conversation isn't required and dialog disappears

            TimelineChange, // Change the timeline data
            TimelineIdle, // Wait for timeline start/stop event
        }

        public enum DialogOption
        {
            Accept,
            Decline,
        }
        public Progression m_lineProgression = Progression.Automatic;
        public Priority m_priority = Priority.Conversation; // can override existing conversation priorities to display important information
        
        Status m_status;
        TextData m_textData;
        TextData m_nextTextData;
        ActorControllerManager m_actorControllerManager;
        LocalisationGameUtility m_LocalisationGameUtility;
        SpeechBubbleController m_SpeechBubbleController;
        ActorController m_CurrentActorController;
        /// <summary>
        /// Actor name to controller cache filled lazily by GetActorController; a null lookup result
        /// is cached as well, so it is not repeated.
        /// </summary>
        Dictionary<string, ActorController> m_ActiveAnchors = new Dictionary<string, ActorController>();
        /// <summary>
        /// Bubbles opened by this conversation that are still present; the Stopped and Finished
        /// branches of UpdateEnumerator drain it.
        /// </summary>
        List<SpeechBubbleController> m_ActiveBubbles = new List<SpeechBubbleController>();
        RectTransform m_overrideRectTransform;

        /// <summary>
        /// In paged modes this is the next page to show; in timeline mode it is the page on screen,
        /// with -1 meaning nothing is shown.
        /// </summary>
        public int m_page;
        /// <summary>
        /// Page requested by ChangeText; TimelineIdle compares it with m_page to detect a change.
        /// </summary>
        public int m_nextPage;
        /// <summary>
        /// Set by the manager's Update on input; FadeInText uses it to cut a fade short, and Button
        /// progression consumes it to advance.
        /// </summary>
        public bool interact;
        public bool skipConversation;
        
        /// <summary>
        /// Zero-based choice index stored by SelectItem; choice 0 corresponds to text item 1,
        /// because item 0 is the question.
        /// </summary>
        int m_itemSelected;
        bool m_keepDialogVisible;
        bool m_cancelled;

        public Conversation(TextData _textData, ActorControllerManager _actorControllerManager, Progression _progression, Priority _priority, bool _keepDialogVisible, RectTransform _overrideRectTransform)
        {
            m_textData = _textData;
            m_page = 0;
            // Timeline conversations never pass through Start or ProgressConversation and wait in
            // TimelineIdle for ChangeText.
            m_status = _progression == Progression.Timeline ? Status.TimelineIdle : Status.Waiting;
            m_lineProgression = _progression;
            m_actorControllerManager = _actorControllerManager;
            m_keepDialogVisible = _keepDialogVisible;
            m_priority = _priority;
            // Text data may be null only for timeline previews, so no utility is built in that
            // case; paged modes read it in ProgressConversation.
            m_LocalisationGameUtility = _textData != null ? new LocalisationGameUtility(_textData, false) : null;
            m_overrideRectTransform = _overrideRectTransform;
        }

        public Status status
        {
            get
            {
                return m_status;
            }
        }
        public TextData textData
        {
            get
            {
                return m_textData;
            }
        }
        public int itemSelected
        {
            get
            {
                return m_itemSelected;
            }
        }
        public ActorControllerManager actorControllerManager
        {
            get
            {
                return m_actorControllerManager;
            }
        }
        public Priority priority
        {
            get
            {
                return m_priority;
            }
        }
        public bool cancelled
        {
            get
            {
                return m_cancelled;
            }
        }
        public bool keepDialogVisible
        {
            get
            {
                return m_keepDialogVisible;
            }
        }
        public SpeechBubbleController speechBubbleController
        {
            get
            {
                return m_SpeechBubbleController;
            }
        }        

        /// <summary>
        /// Only a Waiting conversation can be started; calls in any other state do nothing.
        /// </summary>
        public void Start()
        {
            if(m_status == Status.Waiting)
            {
                m_status = Status.Running;
            }
        }
        public void Stop()
        {
            if (m_status == Status.Running)
            {
                m_status = Status.Stopped;
            }
        }
        public void KeepVisible()
        {
            if (m_status == Status.Running)
            {
                m_status = Status.KeepVisible;
            }
        }
        public void Finish()
        {
            if (m_status == Status.Running || m_status == Status.Stopped || m_status == Status.KeepVisible)
            {
                m_status = Status.Finished;
            }
        }
        /// <summary>
        /// Waiting and KeepVisible jump straight to Finished. A Running or timeline conversation
        /// only gets the flag, which UpdateEnumerator checks on its next pass.
        /// </summary>
        public void Cancel()
        {
            if(m_status == Status.Waiting || m_status == Status.KeepVisible)
            {
                m_status = Status.Finished;
            }
            m_cancelled = true;
        }
        /// <summary>
        /// Keeps a yielding coroutine suspended through every other status, including Finished,
        /// until bubbles are kept visible or torn down.
        /// </summary>
        public override bool keepWaiting
        {
            get
            {
                return m_status != Status.KeepVisible && m_status != Status.Done;
            }
        }
        /// <summary>
        /// Called with a choice index; Finish moves a Running selection conversation to Finished so
        /// that UpdateEnumerator closes its bubbles.
        /// </summary>
        public void SelectItem(int index)
        {
            m_itemSelected = index;
            Finish();
        }
        /// <summary>
        /// Shows the page at m_page and then advances it; once pages run out or a skip was
        /// requested, it finishes instead. Example: with 3 items, calls show pages 0, 1 and 2, and
        /// the fourth call finishes.
        /// </summary>
        public IEnumerator ProgressConversation()
        {
            if (m_page < m_LocalisationGameUtility.Count && !skipConversation)
            {
                skipConversation = false;
                yield return SetTextItem(m_page++);
                // After the last page, a keep-visible conversation goes to KeepVisible, so a
                // waiting caller resumes while the bubble stays on screen.
                if (keepDialogVisible && m_page == m_LocalisationGameUtility.Count)
                {
                    KeepVisible();
                }
            }
            else
            {
                Finish();
            }
        }
        /// <summary>
        /// Returns an index into the bubble setup tables. [smoothbubble] is checked first, so it
        /// wins when both tags are present; no tag gives 0.
        /// </summary>
        int GetBubbleStyle(string commands)
        {
            if(commands.ToLowerInvariant().Contains("[smoothbubble]"))
            {
                return 0;
            }
            else if(commands.ToLowerInvariant().Contains("[thoughtbubble]"))
            {
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// "[width:300]" yields 300, and no tag yields -1 so the caller falls back to defaultWidth.
        /// A digit run too large for int makes int.Parse throw.
        /// </summary>
        int GetBubbleWidth(string commands)
        {
            var match = Regex.Match(commands.ToLowerInvariant(), ".*\\[width:([0-9]+)\\].*");
            if(match.Success)
            {
                return int.Parse(match.Groups[1].Value);
            }
            return -1;
        }
        bool GetEnableStack(string commands)
        {
            return commands.ToLowerInvariant().Contains("[stack]");
        }
        bool GetKeepVisible(string commands)
        {
            return commands.ToLowerInvariant().Contains("[keepvisible]");
        }
        /// <summary>
        /// Tags are checked in the order left, right, centre, so [left] wins over the others; no
        /// tag means Centre.
        /// </summary>
        Orientation GetOrientation(string commands)
        {
            var c = commands.ToLowerInvariant();
            if (c.Contains("[left]"))
            {
                return Orientation.Left;
            }
            else if (c.Contains("[right]"))
            {
                return Orientation.Right;
            }
            else if (c.Contains("[centre]"))
            {
                return Orientation.Centre;
            }
            
            return Orientation.Centre;
        }

        ActorController GetActorController(string actor)
        {
            ActorController ac = null;
            if(!m_ActiveAnchors.TryGetValue(actor, out ac))
            {
                ac = actorControllerManager.GetActorController(actor);
                m_ActiveAnchors[actor] = ac;
            }
            return ac;
        }

        /// <summary>
        /// Each frame fadeStart grows by unscaledDeltaTime times fadeSpeed, so with fadeSpeed 20 at
        /// 60 fps it gains about 0.33 per frame, and a fadeLength of 100 takes about 5 seconds.
        /// </summary>
        IEnumerator FadeInText()
        {
            var setup = DestroyableMonoBehaviourSingleton<ConversationManager>.instance.GetProcessSetup();

            var fadeStart = 0f;
            // The fade ends early on interact, except for Background conversations, which ignore
            // input, or when the conversation is stopped or finished.
            while(fadeStart < m_SpeechBubbleController.fadeLength && (interact == false || priority == Priority.Background) && status != Status.Stopped && status != Status.Finished)
            {
                m_SpeechBubbleController.fadeStart = Mathf.FloorToInt(fadeStart);
                fadeStart += Time.unscaledDeltaTime * setup.fadeSpeed;
                yield return null;
            }
            // The press that cut the fade is consumed here, so it does not also advance a Button
            // conversation.
            interact = false;
            // Forces the full text visible whether the loop completed or was cut short.
            m_SpeechBubbleController.fadeStart = m_SpeechBubbleController.fadeLength;
        }
        /// <summary>
        /// Builds, opens and fades in one text item. Audio is posted only after the bubble opens,
        /// and the fade-stop event only after the fade ends.
        /// </summary>
        IEnumerator SetTextItem(int item)
        {
            var setup = DestroyableMonoBehaviourSingleton<ConversationManager>.instance.GetProcessSetup();
            var textItem = m_LocalisationGameUtility.GetItem(item);
            var bubbleStyle = GetBubbleStyle(textItem.commands);
            var bubbleWidth = GetBubbleWidth(textItem.commands);
            if(bubbleWidth < 0)
            {
                bubbleWidth = setup.defaultWidth;
            }
            var enableStack = GetEnableStack(textItem.commands);
            var keepVisible = GetKeepVisible(textItem.commands);
            var orientation = GetOrientation(textItem.commands);
            var emotionInfo = DestroyableMonoBehaviourSingleton<ConversationManager>.instance.GetEmotionInfo(textItem.commands);
            var actorInfo = DestroyableMonoBehaviourSingleton<ConversationManager>.instance.GetActorInfo(textItem.actor);

            // Get the actor controller
            var actorController = GetActorController(textItem.actor);

            // We've got two ways to figure out the bubble style.
            // 1. we can use the actor's own bubble prefab
            // 2. we can use the orientation left, right and centre
            GameObject speechBubbleStyle; 
            // The actor's own prefab is used only for the default style and when the actor defines
            // one; otherwise the style index and orientation pick from the setup table.
            if (bubbleStyle == 0 && actorInfo != null && actorInfo.bubblePrefab != null)
            {
                speechBubbleStyle = actorInfo.bubblePrefab;
            }
            else
            {
                switch(orientation)
                {
                    case Orientation.Left:
                        speechBubbleStyle = DestroyableMonoBehaviourSingleton<ConversationManager>.instance.speechBubbleSetup.data[bubbleStyle].left;
                        break;
                    case Orientation.Right:
                        speechBubbleStyle = DestroyableMonoBehaviourSingleton<ConversationManager>.instance.speechBubbleSetup.data[bubbleStyle].right;
                        break;
                    default:
                    case Orientation.Centre:
                        speechBubbleStyle = DestroyableMonoBehaviourSingleton<ConversationManager>.instance.speechBubbleSetup.data[bubbleStyle].center;
                        break;
                }
            }            

            var speechAnchorOverride = actorControllerManager.GetSpeechAnchor(textItem.actor);

            // When the speaker changes, the previous actor controller loses focus before the new
            // bubble appears.
            if(m_CurrentActorController != actorController)
            {
                if(m_CurrentActorController != null)
                {
                    yield return m_CurrentActorController.LostFocus(this);
                }
                m_CurrentActorController = actorController;
            }
            // The pooled bubble is parented to the manager's transform and starts at zero scale.
            var pgo = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(speechBubbleStyle, DestroyableMonoBehaviourSingleton<ConversationManager>.instance.transform);
            pgo.transform.localScale = Vector3.zero;
            
            m_SpeechBubbleController = pgo.GetComponent<SpeechBubbleController>();
            m_SpeechBubbleController.width = bubbleWidth;
            m_SpeechBubbleController.fadeSize = setup.fadeSize;
            m_SpeechBubbleController.enableStack = enableStack;
            m_SpeechBubbleController.keepVisible = keepVisible;
            m_SpeechBubbleController.text = m_LocalisationGameUtility.GetText(item, PlayerType.MainPlayer);
            // The bubble shows its button prompt only in the two button-driven progression modes.
            m_SpeechBubbleController.buttonEnabled = m_lineProgression == Progression.Button || m_lineProgression == Progression.ButtonRemainShown;
            m_SpeechBubbleController.actorInfo = actorInfo;
            m_SpeechBubbleController.parentBubble = null;
            m_SpeechBubbleController.parentConversation = this;
            m_SpeechBubbleController.overrideRectTransform = m_overrideRectTransform;
            if(speechAnchorOverride != null)
            {
                m_SpeechBubbleController.sceneAnchor = speechAnchorOverride;
            }
            // Init runs after every field above is set, because it may read them.
            m_SpeechBubbleController.Init();

            if(actorController != null)
            {
                yield return actorController.AddBubble(m_SpeechBubbleController);
            }
            // The bubble is tracked so that finishing or stopping the conversation can close and
            // remove it.
            m_ActiveBubbles.Add(m_SpeechBubbleController);

            // Every remaining text item becomes a choice button. Each button is chained under the
            // previous one's nextChoicePos and linked to it for up and down navigation.
            if(m_lineProgression == Progression.Selection)
            {
                // The selection is cleared first, so the first choice's Select below takes focus.
                EventSystem.current.SetSelectedGameObject(null);
                var previousButton = default(Button);
                var nextPos = m_SpeechBubbleController.GetChoicePos();
                // Example: with 3 items, items 1 and 2 become choices 0 and 1; choice 0 is
                // selected, its down leads to choice 1, and choice 1's up leads back.
                for (int lIndex = 1; lIndex < m_LocalisationGameUtility.Count; lIndex++)
                {
                    GameObject speechBubble;
                    switch(orientation)
                    {
                        case Orientation.Left:
                            speechBubble = DestroyableMonoBehaviourSingleton<ConversationManager>.instance.choiceBubbleSetup.data[0].left;
                            break;
                        case Orientation.Right:
                            speechBubble = DestroyableMonoBehaviourSingleton<ConversationManager>.instance.choiceBubbleSetup.data[0].right;
                            break;
                        default:
                        case Orientation.Centre:
                            speechBubble = DestroyableMonoBehaviourSingleton<ConversationManager>.instance.choiceBubbleSetup.data[0].center;
                            break;
                    }
                    var p = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(speechBubble);
                    var cic = p.GetComponent<ChoiceItemController>();
                    cic.index = lIndex - 1;
                    cic.conversation = this;
                    cic.text = m_LocalisationGameUtility.GetText(lIndex, PlayerType.MainPlayer);
                    var b = cic.button;
                    b.interactable = true;
                    var navigation = b.navigation;
                    navigation.mode = Navigation.Mode.Explicit;
                    navigation.selectOnUp = previousButton;
                    b.navigation = navigation;
                    if(previousButton != null)
                    {
                        navigation = previousButton.navigation;
                        navigation.selectOnDown = b;
                        previousButton.navigation = navigation;
                    }
                    var rt = p.GetComponent<RectTransform>();
                    rt.localScale = Vector3.one;                                                            
                    rt.localPosition = Vector3.zero;
                    // Parenting keeps local values, so the zeroed position places the choice at
                    // the anchor it is parented to.
                    rt.SetParent(nextPos, false);
                    if(lIndex == 1)
                    {
                        b.Select();
                    }
                    nextPos = cic.nextChoicePos;
                    previousButton = b;
                }                
            }

            yield return m_SpeechBubbleController.Open();

            // Without [stack], older bubbles on the same actor are closed once the new one has
            // opened; the call passes 1.
            if(enableStack == false && actorController != null)
            {
                yield return actorController.CloseBubbles(this, 1);
            }

            if (actorInfo != null && actorInfo.wwiseEvent.IsValid())
            {
                // The emotion state is set, or reset to none, before the voice event posts, so a
                // previous line's emotion does not carry over.
                if(emotionInfo != null && emotionInfo.wwiseState.IsValid())
                {
                    emotionInfo.wwiseState.SetValue();
                }
                else
                {
                    AudioEngine.SetState((WwiseID)STATES.DX_EMOTION.GROUP, AudioEngine.AudioStateNone);
                }                
                actorInfo.wwiseEvent.Post(m_SpeechBubbleController.gameObject);                
            }
            
            yield return FadeInText();

            if(DestroyableMonoBehaviourSingleton<ConversationManager>.instance.wwiseStopTextFade.IsValid())
            {
                DestroyableMonoBehaviourSingleton<ConversationManager>.instance.wwiseStopTextFade.Post(m_SpeechBubbleController.gameObject);
            }
        }

        /// <summary>
        /// Coroutine started by StartConversation. It loops once per status pass until Done, then
        /// re-enables actor LOD and removes itself from the manager's active list.
        /// </summary>
        internal IEnumerator UpdateEnumerator()
        {
            while (m_status != Status.Done)
            {
                switch (m_status)
                {
                    case Status.Waiting:
                        Start();
                        // A Waiting conversation becomes Running and shows its first page on the
                        // same pass.
                        yield return ProgressConversation();
                        break;
                    case Status.Running:
                        if (cancelled)
                        {
                            Finish();
                        }
                        else
                        {
                            switch (m_lineProgression)
                            {
                                case Progression.Automatic:
                                    var setup = DestroyableMonoBehaviourSingleton<ConversationManager>.instance.GetProcessSetup();
                                    // The wait uses scaled Time.time, so it stalls while time
                                    // scale is zero, unlike the unscaled text fade.
                                    var stopTime = Time.time + setup.autoProgressTime; // Automatic just holds still for the time then progresses
                                    while (Time.time < stopTime && !cancelled)
                                    {
                                        yield return null;
                                    }
                                    yield return ProgressConversation();
                                    break;
                                case Progression.Button:
                                case Progression.ButtonRemainShown:
                                    // The press is consumed before the next page is shown, and the
                                    // current actor's button prompt is switched off.
                                    if (interact)
                                    {
                                        if(m_CurrentActorController != null)
                                        {
                                            m_CurrentActorController.buttonEnabled = false;
                                        }
                                        interact = false;
                                        yield return ProgressConversation();
                                    }
                                    else
                                    {
                                        yield return null;
                                    }
                                    break;
                                case Progression.Never:
                                    // Dead Conversation stuck right here (Mwahahahaha!)                                
                                    yield return null;
                                    break;
                                // Selection waits here until SelectItem calls Finish.
                                case Progression.Selection:
                                default:
                                    yield return null;
                                    break;
                            }
                        }
                        break;
                    // Stopped removes bubbles at once without playing Close.
                    case Status.Stopped:
                        m_SpeechBubbleController = null;
                        // Each pass takes the head of the list; the loop ends only once
                        // m_ActiveBubbles is empty, and RemoveBubble is the method here that takes
                        // entries out.
                        while (m_ActiveBubbles.Count > 0)
                        {
                            var spc = m_ActiveBubbles[0];
                            spc.Remove();
                        }
                        m_ActiveBubbles.Clear();
                        m_status = Status.Done;
                        break;
                    // Finished closes each bubble in turn before removing it.
                    case Status.Finished:
                        m_SpeechBubbleController = null;
                        while (m_ActiveBubbles.Count > 0)
                        {
                            var spc = m_ActiveBubbles[0];
                            yield return spc.Close();
                            spc.Remove();
                        }
                        m_ActiveBubbles.Clear();
                        m_status = Status.Done;
                        break;
                    // The old bubble is closed and removed first; a page of -1 leaves nothing on
                    // screen.
                    case Status.TimelineChange:
                        if (m_SpeechBubbleController != null)
                        {
                            yield return m_SpeechBubbleController.Close();
                            m_SpeechBubbleController.Remove();
                            m_SpeechBubbleController = null;
                        }

                        if(m_page >= 0)
                        {
                            yield return SetTextItem(m_page);
                        }                        
                        m_status = Status.TimelineIdle;
                        break;
                    case Status.TimelineIdle:
                        if (m_cancelled)
                        {
                            if (m_SpeechBubbleController != null)
                            {
                                yield return m_SpeechBubbleController.Close();
                                m_SpeechBubbleController.Remove();
                                m_SpeechBubbleController = null;
                            }
                            
                            m_status = Status.Done;
                        }
                        else if (m_page != m_nextPage || m_textData != m_nextTextData)
                        {
                            // A new text data rebuilds the localisation utility; a null one keeps
                            // the previous utility with m_page at -1, so TimelineChange shows
                            // nothing.
                            if(m_textData != m_nextTextData)
                            {
                                m_textData = m_nextTextData;
                                if (m_textData != null)
                                {
                                    m_LocalisationGameUtility = new LocalisationGameUtility(m_textData, false);
                                }                                
                            }
                            m_page = m_nextPage;
                            m_status = Status.TimelineChange;
                        }
                        else
                        {
                            yield return null;
                        }
                        break;
                    case Status.KeepVisible:
                        // The conversation has finished but we want to keep the words visible.
                        // The next conversation cancels the existing one.
                        if (cancelled)
                        {
                            Finish();
                        }
                        else
                        {
                            yield return null;
                        }
                        break;
                    default:
                        yield return null;
                        break;
                }
            }

            // This runs once after Done, undoing the LOD change made in StartConversation.
            actorControllerManager.EnableActorControllerComponentLOD(true);
            DestroyableMonoBehaviourSingleton<ConversationManager>.instance.mActiveConversations.Remove(this);
        }
        public void RemoveBubble(SpeechBubbleController speechBubbleController)
        {
            m_ActiveBubbles.Remove(speechBubbleController);
        }
        /// <summary>
        /// Only records the request; TimelineIdle applies it on its next pass. Example:
        /// ChangeText(same data, 2) while on page 0 sets m_nextPage to 2, and the next pass shows
        /// item 2.
        /// </summary>
        public void ChangeText(TextData textData, int textIndex)
        {
            if(textData != null && textIndex >= 0)
            {
                if(textData != m_textData)
                {
                    m_nextTextData = textData;
                    m_nextPage = textIndex;
                }
                else if(textIndex != m_page)
                {
                    m_nextPage = textIndex;
                }
            }
            else if(m_page != -1)
            {
                // Invalid input asks to clear the display, unless it is already cleared.
                m_nextTextData = null;
                m_nextPage = -1;
            }
        }
    }

    // Inspector Set
    public SpriteList reactionSprites;
    public BubbleSetup speechBubbleSetup;
    public BubbleSetup choiceBubbleSetup;
    public StringData actors;
    public ActorSetup actorSetup;
    public EmotionSetup emotionSetup;
    public AK.Wwise.Event wwiseStopTextFade;
    public AK.Wwise.Event wwiseFastForward;

    // Member Fields
    Canvas mCanvas;
    UICanvasSortOrderOverride mConversationCanvasOverride;
    /// <summary>
    /// Conversations in start order; index 0 is the oldest one still running, which
    /// IsMidConversation and IsConversationBlocked check.
    /// </summary>
    List<Conversation> mActiveConversations = new List<Conversation>();
    /// <summary>
    /// Keys are upper-cased, so lookups ignore case.
    /// </summary>
    Dictionary<string, Sprite> mReactionLookup = new Dictionary<string, Sprite>();
    Dictionary<string, ActorSetup.Info> mActorLookup = new Dictionary<string, ActorSetup.Info>();
    [SerializeField]
    public ProcessSetup process2D = new ProcessSetup();
    [SerializeField]
    public ProcessSetup process3D = new ProcessSetup();
    [SerializeField]
    public ProcessSetup processFrontend = new ProcessSetup();
    
    /// <summary>
    /// 2D settings apply only when WorldInfo exists and reports a 2D scene; every other case gets
    /// the 3D settings.
    /// </summary>
    ProcessSetup GetProcessSetup()
    {
        if (WorldInfo.exists && WorldInfo.instance.IsScene2D )
        {
            return process2D;
        }
        return process3D;
    }    

    // Methods
    private void Start()
    {
        InitData();
    }
    /// <summary>
    /// Builds the upper-case lookups; when two entries share a name, the later one wins.
    /// </summary>
    private void InitData()
    {
        for (int lIndex = 0; lIndex < reactionSprites.data.Length; lIndex++)
        {
            mReactionLookup[reactionSprites.data[lIndex].name.ToUpperInvariant()] = reactionSprites.data[lIndex];
        }
        for(int lIndex = 0; lIndex < actorSetup.data.Length; lIndex++)
        {
            mActorLookup[actorSetup.data[lIndex].actor.ToUpperInvariant()] = actorSetup.data[lIndex];
        }
    }
    /// <summary>
    /// An unknown name returns null, which ShowReaction treats as hide.
    /// </summary>
    public static Sprite GetReaction(string reaction)
    {
        Sprite sprite = null;
        if (instance.mReactionLookup.TryGetValue(reaction.ToUpperInvariant(), out sprite))
        {
            return sprite;
        }
        return null;
    }
    /// <summary>
    /// The canvas stays disabled until a conversation is queued; the scene-load subscription is
    /// undone in OnDestroy.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        EventDispatcher<SceneLoaderBeginLoadingEvent>.Subscribe(OnSceneLoaderBeginLoading);
        mCanvas = this.GetComponentWithAssert<Canvas>();
        mConversationCanvasOverride = this.GetComponentWithAssert<UICanvasSortOrderOverride>();
        mCanvas.enabled = false;
    }
    public bool IsMidConversation()
    {
        // Checks only the oldest conversation, and counts it only when its priority is above
        // Background.
        return mActiveConversations.Count > 0 && mActiveConversations[0].priority > Conversation.Priority.Background;
    }

    public bool IsConversationBlocked(Conversation.Priority priority)
    {
        // Blocked when the requested priority is at or below the oldest one's. Example: with a
        // Cutscene running, Cutscene is blocked and Conversation is not.
        return mActiveConversations.Count > 0 && priority <= mActiveConversations[0].m_priority;
    }
    public Conversation StartConversation(TextData data, ActorControllerManager actorControllerManager, Conversation.Progression progression, Conversation.Priority priority, bool keepDialogVisible, RectTransform overrideRectTransform = null)
    {
        // Returns null, with nothing queued, when there is no data outside timeline mode or no
        // actor controller manager.
        if (data == null && progression != Conversation.Progression.Timeline) // Timeline Conversations can start at null, they are the preview values
        {
            return null;
        }
        // ActorControllerManagers are attached to most prefabs that ever want a conversation, but if they dont have one don't start a conversation.
        if(actorControllerManager == null)
        {
            return null;
        }
        var conversation = new Conversation(data, actorControllerManager, progression, priority, keepDialogVisible, overrideRectTransform);
        mActiveConversations.Add(conversation);
        // If this conversation is more important than the existing ones, cancel the existing ones.
        for (int lIndex = 0; lIndex < mActiveConversations.Count; lIndex++)
        {
            // The new conversation is never cancelled by itself, since the comparison is strict;
            // equal priorities keep running side by side.
            if (mActiveConversations[lIndex].priority < conversation.priority)
            {
                mActiveConversations[lIndex].Cancel();
            }
        }

        mCanvas.enabled = true;
        // Actor LOD is disabled for the conversation's lifetime; UpdateEnumerator re-enables it at
        // Done.
        actorControllerManager.EnableActorControllerComponentLOD(false);
        StartCoroutine(conversation.UpdateEnumerator());
        return conversation;
    }
    /// <summary>
    /// Cancels every queued conversation using this data, matched by reference; they leave the list
    /// once their coroutines reach Done.
    /// </summary>
    public void RemoveConversation(TextData data)
    {
        for (int lIndex = 0; lIndex < mActiveConversations.Count; lIndex++)
        {
            if (mActiveConversations[lIndex].textData == data)
            {
                mActiveConversations[lIndex].Cancel();
            }
        }
    }
    private EmotionSetup.Info GetEmotionInfo(string commands)
    {
        // Returns the first emotion, in array order, whose bracketed name appears in the commands,
        // ignoring case; with no match it returns null.
        for(int lIndex = 0; lIndex < emotionSetup.data.Length; lIndex++)
        {
            var emotionInfo = emotionSetup.data[lIndex];
            if(commands.ToUpperInvariant().Contains("[" + emotionInfo.name.ToUpperInvariant() + "]"))
            {
                return emotionInfo;
            }
        }
        return null;
    }
    // actor is the player type as a string "LEO"
    private ActorSetup.Info GetActorInfo(string actor)
    {
        // The lookup ignores case; an unknown actor gives null, which makes SetTextItem use the
        // bubble tables and skip voice audio.
        ActorSetup.Info info = null;
        if (mActorLookup.TryGetValue(actor.ToUpperInvariant(), out info))
        {
            return info;
        }
        return null;

    }
    // Handles Input for all of the conversations.
    private void Update()
    {
        // Input is read only from player 0. Action 90 pressed this frame or action 54 held sets
        // interact on every conversation.
        if(mActiveConversations.Count > 0)
        {
            var player = ReInput.players.GetPlayer(0);
            if (player.GetButtonDown(90) || player.GetButton(54))
            {
                for (int lIndex = 0; lIndex < mActiveConversations.Count; lIndex++)
                {
                    mActiveConversations[lIndex].interact = true;
                }
            }

            // Holding action 54 also sets skipConversation, so the next ProgressConversation
            // finishes instead of showing a page.
            if(player.GetButton(54))
            {
                for (int lIndex = 0; lIndex < mActiveConversations.Count; lIndex++)
                {
                    mActiveConversations[lIndex].skipConversation = true;
                }
            }
        }

        // Re-evaluated every frame, so the canvas hides as soon as the last conversation removes
        // itself.
        mCanvas.enabled = mActiveConversations.Count > 0;
    }

    protected override void OnDestroy()
    {
        // Unsubscribes the handler subscribed in Awake.
        EventDispatcher<SceneLoaderBeginLoadingEvent>.Unsubscribe(OnSceneLoaderBeginLoading);
        base.OnDestroy();
    }

    public void OnSceneLoaderBeginLoading(SceneLoaderBeginLoadingEvent ev)
    {
        ClearConversationQueue();
    }
    /// <summary>
    /// Only cancels; each conversation is removed from the list when its own coroutine reaches
    /// Done.
    /// </summary>
    public void ClearConversationQueue()
    {
        for (int lIndex = 0; lIndex < mActiveConversations.Count; lIndex++)
        {
            mActiveConversations[lIndex].Cancel();            
        }
    }
    /// <summary>
    /// Returns the first match by reference, or null.
    /// </summary>
    public Conversation FindConversation(TextData textData)
    {
        for (int lIndex = 0; lIndex < mActiveConversations.Count; lIndex++)
        {
            if (mActiveConversations[lIndex].textData == textData)
            {
                return mActiveConversations[lIndex];
            }
        }
        return null;
    }
    /// <summary>
    /// Falls back to the actor's transform when there is no reaction anchor and adds a
    /// SpriteRenderer when none exists. An unknown reaction leaves the renderer disabled.
    /// </summary>
    public void ShowReaction(string actor, string reactionName, ActorControllerManager manager)
    {
        var ac = manager.GetActorController(actor);
        if (ac.reactionAnchor == null)
        {
            ac.reactionAnchor = ac.transform;
        }

        var sr = ac.reactionAnchor.GetComponent<SpriteRenderer>();
        if(sr == null)
        {
            sr = ac.reactionAnchor.gameObject.AddComponent<SpriteRenderer>();
        }
        sr.sprite = GetReaction(reactionName);
        sr.enabled = sr.sprite != null;
    }
    /// <summary>
    /// Does nothing when the actor has no anchor or renderer yet.
    /// </summary>
    public void HideReaction(string actor, ActorControllerManager manager)
    {
        var ac = manager.GetActorController(actor);
        var sr = (ac.reactionAnchor != null) ? ac.reactionAnchor.GetComponent<SpriteRenderer>() : null;
        if (sr != null)
        {
            sr.sprite = null;
            sr.enabled = false;
        }
    }

    /// <summary>
    /// Both canvas sort-order methods forward to the UICanvasSortOrderOverride component fetched in
    /// Awake.
    /// </summary>
    public void SetCanvasSortOrderOverride(Canvas canvasToDrawInFrontOf)
    {
        mConversationCanvasOverride.SetCanvasSortOrderOverride(canvasToDrawInFrontOf);
    }

    public void ResetCanvasSortOrderOverride()
    {
        mConversationCanvasOverride.ResetCanvasSortOrderOverride();
    }
}
