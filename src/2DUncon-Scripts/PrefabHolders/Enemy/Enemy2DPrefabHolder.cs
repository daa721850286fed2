/*
 * Ties an enemy holder to game restarts. It subscribes to GameRestartEvent when enabled and
 * unsubscribes when disabled, but skips both while the game is paused. On a restart it removes any
 * existing enemy and allows instantiation again. GetInstancePosition adds up the offsets from
 * every CustomizableComponentParameters on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(TriggerAreaObserver))]
[RequireComponent(typeof(ObjectEventDispatcher))]
public class Enemy2DPrefabHolder : EnemyPrefabHolder
{
    [EnumFlags]
    public IgnoreTriggerSideFlag IgnoreTriggerSideCheck;

    public bool IgnoreIfOutOfTrigger;

    protected override void OnEnable()
    {
        base.OnEnable();

        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        EventDispatcher<GameRestartEvent>.Subscribe(OnGameRestartEvent);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        EventDispatcher<GameRestartEvent>.Unsubscribe(OnGameRestartEvent);

    }

    /// <summary>
    /// Unsubscribes regardless of pause state, which covers a disable that skipped unsubscribing
    /// because the game was paused.
    /// </summary>
    protected override void OnDestroy()
    {
        EventDispatcher<GameRestartEvent>.Unsubscribe(OnGameRestartEvent);

        base.OnDestroy();
    }

    private void OnGameRestartEvent(GameRestartEvent e)
    {
        // A pending destroy is cancelled before the enemy is destroyed. Instantiation is
        // re-enabled even when no enemy existed.
        if (IsEnemyInstantiated)
        {
            CancelDestroy();
            DestroyEnemy();
        }

        EnableInstantiation();
    }

    private Vector3 GetInstancePosition()
    {
        Vector3 instancePosition = transform.position;
        CustomizableComponentParameters[] parameterComponents = GetComponents<CustomizableComponentParameters>();
        foreach (CustomizableComponentParameters parameterComponent in parameterComponents)
        {
            // Offsets add up. For example, a position of (2,0,0) with offsets (1,0,0) and (0,3,0)
            // gives (3,3,0). With no parameter components the holder's own position is returned.
            instancePosition += parameterComponent.GetPositionOffset();
        }
        return instancePosition;
    }
}
