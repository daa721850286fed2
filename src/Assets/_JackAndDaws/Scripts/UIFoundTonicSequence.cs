/*
 * Plays the "tonic found" overlay. On TonicFoundSequenceEvent it sets the tonic's localised name,
 * disables all input maps, freezes time if a TimeMachine exists, activates itself and clears
 * queued conversations. Update then follows animation flags. After fade-in, the camera renders
 * only the UI and player layers. At fade-out start, that override is cleared. At the end, time is
 * restored, input is re-enabled and the object deactivates itself.
 */
using UnityEngine;

public class UIFoundTonicSequence : MonoBehaviour
{
    // Properties

    public UITextController TonicName;
    public TextData TonicText;

    public AnimationEventHandler AnimationEventHandler;

    private LocalisationGameUtility mTonicConversationGameUtility;

    private TimeMachineStateID mTimeMachineStateID;

    private const string mTonicFoundEnd = "TonicFoundEnd";
    private const string mFadeInEnd = "FadeInEnd";
    private const string mFadeOutStart = "FadeOutStart";

    void Awake()
    {
        // Subscribed in Awake so events still arrive after Start deactivates the object.
        EventDispatcher<TonicFoundSequenceEvent>.Subscribe(OnTonicFoundSequenceEvent);
    }

    void Start()
    {
        mTonicConversationGameUtility = new LocalisationGameUtility(TonicText);
        // Inactive between sequences, so Update only runs while the overlay plays.
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        EventDispatcher<TonicFoundSequenceEvent>.Unsubscribe(OnTonicFoundSequenceEvent);
    }

    void Update()
    {
        if (AnimationEventHandler.IsUpdateFlagSet(mFadeInEnd))
        {
            DestroyableMonoBehaviourSingleton<CameraManager>.instance.SetCullingMaskOverride(Layers.LayerUI.Mask | Layers.LayerPlayer.Mask);
        }

        if (AnimationEventHandler.IsUpdateFlagSet(mFadeOutStart))
        {
            DestroyableMonoBehaviourSingleton<CameraManager>.instance.ClearCullingMaskOverride();
        }

        if (AnimationEventHandler.IsEndFlagSet(mTonicFoundEnd))
        {
            // Restores time only when the TimeMachine is present, the same condition under which
            // it was frozen.
            if (DestroyableMonoBehaviourSingleton<TimeMachine>.exists)
            {
                DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeMachineStateID);
            }

            // Enable the old input maps usage again
            SystemManager.instance.EnableAllInputMaps(true);

            gameObject.SetActive(false);
        }
    }

    // Event callback

    void OnTonicFoundSequenceEvent(TonicFoundSequenceEvent ev)
    {
        TonicName.Text = mTonicConversationGameUtility.GetText(ev.mTonic.NameIndex);

        // Prevent the player from other input actions during the sequence
        SystemManager.instance.EnableAllInputMaps(false);

        if (DestroyableMonoBehaviourSingleton<TimeMachine>.exists)
        {
            // The returned ID is kept so ResetTime can restore this specific freeze.
            mTimeMachineStateID = DestroyableMonoBehaviourSingleton<TimeMachine>.instance.FreezeTime();
        }

        // Activating the object starts Update polling the animation flags.
        gameObject.SetActive(true);

        // Clear all active conversations
        DestroyableMonoBehaviourSingleton<ConversationManager>.instance.ClearConversationQueue();
    }
}
