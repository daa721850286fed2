/*
 * Marks a point in a level where the player's checkpoint is set. A Player-tagged collider entering
 * the checkpoint trigger passes this component to the player's PlayerCheckpointTracker and can
 * start an FSM. The area trigger only starts its own FSM. Each instance registers with the
 * LevelCheckpointTracker singleton in Awake and unregisters on destroy. After a
 * PlayerWarpedToSpawnPointEvent for this SpawnPoint, the checkpoint trigger is ignored until a
 * Player-tagged collider leaves it.
 */
using UnityEngine;
using NodeCanvas.StateMachines;

public class LevelCheckpoint : MonoBehaviour,
    ITriggerEventReceiver<LevelCheckpointTrigger, LevelCheckpoint>,
    ITriggerEventReceiver<LevelCheckpointAreaTrigger, LevelCheckpoint>
{
    public LevelCheckpointTag[] Tags;

    public SpawnPoint SpawnPoint;
    public float LevelOrder;
    public FSMOwner OnCheckpointTriggeredFSM;
    public FSMOwner OnCheckpointAreaEnteredFSM;
    public LevelCheckpointModel DefaultModelRoot;
    public LevelCheckpointModel ModelRoot { get; private set; }

    public bool CanBeSkippedTo = true;

    /// <summary>
    /// Cleared when the player warps to this SpawnPoint and set again on the next player exit from
    /// the checkpoint trigger. Only the checkpoint-trigger enter handler reads it.
    /// </summary>
    private bool CanBeTriggered = true;

    private void Awake()
    {
        // ModelRoot is still null at this point, so no earlier model is hidden and only the
        // default one is activated.
        SetModelRoot(DefaultModelRoot);

        EventDispatcher<PlayerWarpedToSpawnPointEvent>.Subscribe(OnPlayerWarpedToSpawnPointEvent);
        // Registering lets the tracker's tag and LevelOrder lookups find this checkpoint.
        DestroyableMonoBehaviourSingleton<LevelCheckpointTracker>.instance.RegisterComponent(this);
    }

    private void OnDestroy()
    {
        // The exists check keeps destruction from reaching for a tracker instance that is no
        // longer there.
        if (DestroyableMonoBehaviourSingleton<LevelCheckpointTracker>.exists)
        {
            DestroyableMonoBehaviourSingleton<LevelCheckpointTracker>.instance.UnregisterComponent(this);
        }

        EventDispatcher<PlayerWarpedToSpawnPointEvent>.Unsubscribe(OnPlayerWarpedToSpawnPointEvent);
    }

    public void OnTriggerEnterEvent(Collider collider, LevelCheckpointTrigger sender)
    {
        if (!CanBeTriggered)
        {
            return;
        }

        if (!collider.gameObject.CompareTag(global::Tags.TagPlayer))
        {
            return;
        }

        // Any Player-tagged collider is expected to carry a PlayerCheckpointTracker on the same
        // object.
        var playerCheckpointTracker = collider.GetComponentWithAssert<PlayerCheckpointTracker>();
        playerCheckpointTracker.SetCheckpoint(this);

        if (OnCheckpointTriggeredFSM)
        {
            OnCheckpointTriggeredFSM.StartBehaviour();
        }
    }

    public void OnTriggerExitEvent(Collider collider, LevelCheckpointTrigger sender)
    {
        if (!collider.gameObject.CompareTag(global::Tags.TagPlayer))
        {
            return;
        }

        // Re-arms the checkpoint trigger after a warp disarmed it.
        CanBeTriggered = true;
    }

    public void OnTriggerEnterEvent(Collider collider, LevelCheckpointAreaTrigger sender)
    {
        if (!collider.gameObject.CompareTag(global::Tags.TagPlayer))
        {
            return;
        }

        if (OnCheckpointAreaEnteredFSM)
        {
            OnCheckpointAreaEnteredFSM.StartBehaviour();
        }
    }

    /// <summary>
    /// Leaving the area has no effect; only entering it starts the area FSM.
    /// </summary>
    public void OnTriggerExitEvent(Collider collider, LevelCheckpointAreaTrigger sender)
    {
    }

    private void OnPlayerWarpedToSpawnPointEvent(PlayerWarpedToSpawnPointEvent eventParams)
    {
        // Compares by reference, so only a warp to this exact SpawnPoint disarms the trigger.
        if (eventParams.SpawnPoint == SpawnPoint)
        {
            CanBeTriggered = false;
        }
    }

    public bool HasTag(LevelCheckpointTag levelCheckpointTag)
    {
        return TagUtils.HasTag(Tags, levelCheckpointTag);
    }

    public void SetModelRoot(LevelCheckpointModel levelCheckpointModel)
    {
        // Hides the old model before swapping, so at most one model root set through here is
        // active. Passing null hides the current one and leaves none shown.
        if (ModelRoot)
        {
            ModelRoot.gameObject.SetActive(false);
        }

        ModelRoot = levelCheckpointModel;

        if (ModelRoot)
        {
            ModelRoot.gameObject.SetActive(true);
        }
    }

    public void SetModelRootToDefault()
    {
        SetModelRoot(DefaultModelRoot);
    }
}
