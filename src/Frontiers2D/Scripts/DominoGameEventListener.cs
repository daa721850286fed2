/*
 * Switches a GameObject on or off depending on whether the current scene is a 2D level or the hub
 * world, using two per-scene flags. Each of the two listener components subscribes in Awake to
 * four scene-transition events through the static EventDispatcher. It sets its starting state in
 * Start from WorldInfo and unsubscribes in OnDestroy. Exit events always switch the object off,
 * and enter events switch it back on only when the matching flag is set. The second component is a
 * copy of the first wired to separate HighPriority event types, so a dispatcher can drive the two
 * groups at different moments.
 */
using UnityEngine;



/// <summary>
/// Pares a scene lifecycle event to an action.  Specifies a trigger and an action
/// </summary>
public class SceneTransitionListener : MonoBehaviour 
{
    /// <summary>
    /// Whether the object should be active in the hub world; it is read in Start and by the
    /// hub-world enter handler.
    /// </summary>
    public bool ActiveInHubWorld;

    public bool ActiveIn2DLevel;


	/// <summary>
	/// Subscribing in Awake rather than OnEnable keeps the handlers registered while the object is
	/// inactive, so a later enter event can switch it back on; OnDestroy removes them.
	/// </summary>
	void Awake() 
	{
        EventDispatcher<SceneTransitionEntered2DLevel>.Subscribe(OnSceneTransitionEntered2DLevel);
        EventDispatcher<SceneTransitionExited2DLevel>.Subscribe(OnSceneTransitionExited2DLevel);
        EventDispatcher<SceneTransitionEnteredHubWorld>.Subscribe(OnSceneTransitionEnteredHubWorld);
        EventDispatcher<SceneTransitionExitedHubWorld>.Subscribe(OnSceneTransitionExitedHubWorld);
	}

	/// <summary>
	/// A scene with no WorldInfo instance is treated as the hub world. For example, with no
	/// WorldInfo and ActiveInHubWorld false, the object switches itself off here.
	/// </summary>
	void Start()
	{
        bool is2DLevel = false;
        if (DestroyableMonoBehaviourSingleton<WorldInfo>.exists)
        {
            is2DLevel = DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D;
        }

        if (is2DLevel)
        {
            gameObject.SetActive(ActiveIn2DLevel);
        }
        else
        {
            gameObject.SetActive(ActiveInHubWorld);
        }
	}

	void OnDestroy()
	{
        EventDispatcher<SceneTransitionEntered2DLevel>.Unsubscribe(OnSceneTransitionEntered2DLevel);
        EventDispatcher<SceneTransitionExited2DLevel>.Unsubscribe(OnSceneTransitionExited2DLevel);
        EventDispatcher<SceneTransitionEnteredHubWorld>.Unsubscribe(OnSceneTransitionEnteredHubWorld);
        EventDispatcher<SceneTransitionExitedHubWorld>.Unsubscribe(OnSceneTransitionExitedHubWorld);
	}

    /// <summary>
    /// This handler only ever turns the object on; when ActiveIn2DLevel is false, the earlier exit
    /// event is what leaves it off.
    /// </summary>
    protected virtual void OnSceneTransitionEntered2DLevel(SceneTransitionEntered2DLevel ev)
    {
        if (ActiveIn2DLevel)
            gameObject.SetActive(true);
    }

    /// <summary>
    /// Switches the object off whatever the flags say; the next enter event decides whether it
    /// comes back.
    /// </summary>
    protected virtual void OnSceneTransitionExited2DLevel(SceneTransitionExited2DLevel ev)
    {
        gameObject.SetActive(false);
    }

    protected virtual void OnSceneTransitionEnteredHubWorld(SceneTransitionEnteredHubWorld ev)
    {
        if (ActiveInHubWorld)
            gameObject.SetActive(true);
    }

    protected virtual void OnSceneTransitionExitedHubWorld(SceneTransitionExitedHubWorld ev)
    {
        gameObject.SetActive(false);
    }
}

/// <summary>
/// These are marker types with no payload; the event type alone decides which subscribers
/// EventDispatcher calls.
/// </summary>
public class SceneTransitionEntered2DLevel : EventParams
{
}

public class SceneTransitionExited2DLevel : EventParams
{
}

public class SceneTransitionEnteredHubWorld : EventParams
{
}

public class SceneTransitionExitedHubWorld : EventParams
{
}

/// <summary>
/// Same as SceneTransitionListener, but in later in the Awake phase callstack. Necessary in certain 
/// cases where other listeners rely on objects being activated/deactivated before they awaken.
/// </summary>
public class SceneTransitionListenerHighPriority : MonoBehaviour 
{
    public bool ActiveInHubWorld;

    public bool ActiveIn2DLevel;


	/// <summary>
	/// Follows the same subscribe, start and unsubscribe sequence as the plain listener, but on the
	/// HighPriority event types, so each component reacts only to its own group.
	/// </summary>
	void Awake() 
	{
        EventDispatcher<SceneTransitionEntered2DLevelHighPriority>.Subscribe(OnSceneTransitionEntered2DLevel);
        EventDispatcher<SceneTransitionExited2DLevelHighPriority>.Subscribe(OnSceneTransitionExited2DLevel);
        EventDispatcher<SceneTransitionEnteredHubWorldHighPriority>.Subscribe(OnSceneTransitionEnteredHubWorld);
        EventDispatcher<SceneTransitionExitedHubWorldHighPriority>.Subscribe(OnSceneTransitionExitedHubWorld);
	}

	void Start()
	{
        bool is2DLevel = false;
        if (DestroyableMonoBehaviourSingleton<WorldInfo>.exists)
        {
            is2DLevel = DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D;
        }

        if (is2DLevel)
        {
            gameObject.SetActive(ActiveIn2DLevel);
        }
        else
        {
            gameObject.SetActive(ActiveInHubWorld);
        }
	}

	void OnDestroy()
	{
        EventDispatcher<SceneTransitionEntered2DLevelHighPriority>.Unsubscribe(OnSceneTransitionEntered2DLevel);
        EventDispatcher<SceneTransitionExited2DLevelHighPriority>.Unsubscribe(OnSceneTransitionExited2DLevel);
        EventDispatcher<SceneTransitionEnteredHubWorldHighPriority>.Unsubscribe(OnSceneTransitionEnteredHubWorld);
        EventDispatcher<SceneTransitionExitedHubWorldHighPriority>.Unsubscribe(OnSceneTransitionExitedHubWorld);
	}

    protected virtual void OnSceneTransitionEntered2DLevel(SceneTransitionEntered2DLevelHighPriority ev)
    {
        if (ActiveIn2DLevel)
            gameObject.SetActive(true);
    }

    protected virtual void OnSceneTransitionExited2DLevel(SceneTransitionExited2DLevelHighPriority ev)
    {
        gameObject.SetActive(false);
    }

    protected virtual void OnSceneTransitionEnteredHubWorld(SceneTransitionEnteredHubWorldHighPriority ev)
    {
        if (ActiveInHubWorld)
            gameObject.SetActive(true);
    }

    protected virtual void OnSceneTransitionExitedHubWorld(SceneTransitionExitedHubWorldHighPriority ev)
    {
        gameObject.SetActive(false);
    }
}

public class SceneTransitionEntered2DLevelHighPriority : EventParams
{
}

public class SceneTransitionExited2DLevelHighPriority : EventParams
{
}

public class SceneTransitionEnteredHubWorldHighPriority : EventParams
{
}

public class SceneTransitionExitedHubWorldHighPriority : EventParams
{
}
