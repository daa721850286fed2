/*
 * Turns secret hints on or off in the SecretHintTracker depending on whether the player has
 * Laylee, and launches the hidden-area revealer's trigger. Activate subscribes to player status
 * changes and applies the state at once; each status change reapplies it. Deactivate unsubscribes
 * and turns every hint off.
 */
using UnityEngine;

public class PlayerSecretSonar : MonoBehaviour
{
    public PlayerHiddenAreaRevealer Revealer;
    public ModelHookID TonicHook;
	
	private PlayerLogic mPlayerLogic;

    private EventDispatcher<PlayerStatusChangedEvent>.EventCallback mPlayerStatusChanged;

    private Transform mTonicOrigin;

    public void Awake()
    {
        mPlayerLogic = this.GetComponentInParentWithAssert<PlayerLogic>();
        mPlayerStatusChanged = new EventDispatcher<PlayerStatusChangedEvent>.EventCallback(OnPlayerStatusChanged);
        // Resolved once here, so each ShootSecretRevealer fires from this cached hook transform.
        mTonicOrigin = mPlayerLogic.MyModelHookLookup.GetModelHookTransform(TonicHook, true);
    }

    public void Activate()
    {
        EventDispatcher<PlayerStatusChangedEvent>.Subscribe(mPlayerStatusChanged);
        UpdateSecretHints();
    }

    private void UpdateSecretHints()
    {
        if (!mPlayerLogic.MyPlayerAsk.PlayerHasLaylee())
        {
            DestroyableMonoBehaviourSingleton<SecretHintTracker>.instance.DeactivateAll();
        } else {
            DestroyableMonoBehaviourSingleton<SecretHintTracker>.instance.ActivateAll();
        }
    }

    public void ShootSecretRevealer()
    {
        if (mPlayerLogic.MyPlayerAsk.PlayerHasLaylee()) {
            // Detaches the trigger, let it explode somewhere.
            Revealer.TonicActiveTrigger.transform.position = mTonicOrigin.position;
            Revealer.TonicActiveTrigger.gameObject.SetActive(true);
            // Unparenting leaves the trigger at the hook's position instead of moving with the
            // player.
            Revealer.TonicActiveTrigger.transform.parent = null;
        }
    }

    public void Deactivate()
    {
        // A fresh delegate is built instead of reusing mPlayerStatusChanged; delegate equality
        // compares target and method, so the two are equal.
        EventDispatcher<PlayerStatusChangedEvent>.Unsubscribe(new EventDispatcher<PlayerStatusChangedEvent>.EventCallback(OnPlayerStatusChanged));
        DestroyableMonoBehaviourSingleton<SecretHintTracker>.instance.DeactivateAll();
    }

    private void OnPlayerStatusChanged(PlayerStatusChangedEvent statusEvent)
    {
        UpdateSecretHints();
    }
}
