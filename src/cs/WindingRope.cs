/*
 * Adds spinning cogs and sound to a SegmentedRope moved by a path follower, driven by events on
 * the inherited object event dispatcher. A player entering spins the cogs forward and starts the
 * winding sound. Moving without a player spins them backward with the unwinding sound. Waiting for
 * a player, or finishing the return, stops them with the matching stop sound. A successful attack
 * on a player who is in rope-swinging motion knocks that player off.
 */
using UnityEngine;

public class WindingRope : SegmentedRope
{
    /// <summary>
    /// Every cog is started, reversed and stopped together.
    /// </summary>
    public SimpleRotate[] Cogs;
    [Header("Audio Events")]
    public AK.Wwise.Event OnWinding;
    public AK.Wwise.Event OnStopWinding;
    public AK.Wwise.Event OnUnwinding;
    public AK.Wwise.Event OnStopUnwinding;

    void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Cogs start stopped each time the rope is enabled, unless the game is paused.
        DeactivateCogs();
    }

    void Start()
    {
        // Each subscription here has a matching unsubscribe in OnDestroy, so adding an event means
        // editing both places.
        mObjEventDispatcher.Subscribe<AttackSuccessfulEvent>(OnAttackSuccessful);
        mObjEventDispatcher.Subscribe<MoveWithPlayerPathFollowerAgentPlayerEnterEvent>(OnMoveStartWithPlayer);
        mObjEventDispatcher.Subscribe<MoveWithPlayerPathFollowerAgentNoPlayerFoundEvent>(OnMoveStartWithoutPlayer);
        mObjEventDispatcher.Subscribe<MoveWithPlayerPathFollowerAgentWaitForPlayerEvent>(OnNoPlayer);
        mObjEventDispatcher.Subscribe<MoveWithPlayerPathFollowerAgentReturnFinishedEvent>(OnReturnFinished);
    }

    void ActivateCogs(int sign = 1)
    {
        for (var cogIndex = 0; cogIndex < Cogs.Length; ++cogIndex)
        {
            Cogs[cogIndex].enabled = true;
            // Keeps each cog's speed magnitude and sets only its direction. For example, a
            // spinspeedz of -3 becomes 3 with sign 1 and stays -3 with sign -1.
            Cogs[cogIndex].spinspeedz = sign * System.Math.Abs(Cogs[cogIndex].spinspeedz);
        }
    }

    void DeactivateCogs()
    {
        for (var cogIndex = 0; cogIndex < Cogs.Length; ++cogIndex)
        {
            Cogs[cogIndex].enabled = false;
        }
    }

    void OnDestroy()
    {
        mObjEventDispatcher.Unsubscribe<AttackSuccessfulEvent>(OnAttackSuccessful);
        mObjEventDispatcher.Unsubscribe<MoveWithPlayerPathFollowerAgentPlayerEnterEvent>(OnMoveStartWithPlayer);
        mObjEventDispatcher.Unsubscribe<MoveWithPlayerPathFollowerAgentNoPlayerFoundEvent>(OnMoveStartWithoutPlayer);
        mObjEventDispatcher.Unsubscribe<MoveWithPlayerPathFollowerAgentWaitForPlayerEvent>(OnNoPlayer);
        mObjEventDispatcher.Unsubscribe<MoveWithPlayerPathFollowerAgentReturnFinishedEvent>(OnReturnFinished);
    }

    private void OnReturnFinished(MoveWithPlayerPathFollowerAgentReturnFinishedEvent obj)
    {
        DeactivateCogs();
        AudioEngine.PostEvent(OnStopUnwinding.ID, gameObject);
    }

    private void OnNoPlayer(MoveWithPlayerPathFollowerAgentWaitForPlayerEvent obj)
    {
        DeactivateCogs();
        AudioEngine.PostEvent(OnStopWinding.ID, gameObject);
    }

    private void OnMoveStartWithoutPlayer(MoveWithPlayerPathFollowerAgentNoPlayerFoundEvent obj)
    {
        ActivateCogs(-1);
        AudioEngine.PostEvent(OnUnwinding.ID, gameObject);
    }

    private void OnMoveStartWithPlayer(MoveWithPlayerPathFollowerAgentPlayerEnterEvent obj)
    {
        ActivateCogs();
        AudioEngine.PostEvent(OnWinding.ID, gameObject);
    }

    public void Update()
    {
        // Joint visibility is refreshed every frame through the base class.
        UpdateJointVisibility();
    }

    void OnAttackSuccessful(AttackSuccessfulEvent obj)
    {
        // Attackable must be non-null. Objects without a PlayerLogic are left alone.
        PlayerLogic player = obj.AttackHitInfo.Attackable.GetComponent<PlayerLogic>();
        if (player)
        {
            CharState state = player.StateLogic.GetNewOrCurrentState();
            // This is an exact type comparison, so a state derived from
            // PlayerState2DSwingingRopeMotion would not be matched.
            if (state.GetType() == typeof(PlayerState2DSwingingRopeMotion))
            {
                PlayerState2DSwingingRopeMotion spinState = (PlayerState2DSwingingRopeMotion)state;
                spinState.KnockOffFromRope();
            }
        }
    }
}
