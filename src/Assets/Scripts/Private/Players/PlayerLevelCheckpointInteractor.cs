/*
 * Plays the player's despawn and respawn blend during checkpoint use, setting the effect weight by
 * hand. StartInteracting freezes time and blends toward despawn, and StopInteracting restores time
 * and blends back. Update moves a single timer forward or back and turns the component off at
 * either end.
 */
using UnityEngine;

public class PlayerLevelCheckpointInteractor : MonoBehaviour
{
	public PlayerSpawnEffect.SpawnEffectParams SpawnEffectParams;

	private PlayerLogic mPlayerLogic;

    private PlayerSpawnEffect mPlayerSpawnEffect;

	private float mInteractionTimer;

    private TimeMachineStateID mTimeMachineStateID;

    public bool IsInteracting { get; private set; }

    /// <summary>
    /// Fraction of the effect duration that has elapsed; with a 2-second duration and 0.5 seconds
    /// on the timer, it is 0.25.
    /// </summary>
    public float InteractionProgress
    {
        get { return mInteractionTimer / SpawnEffectParams.SpawnEffectDuration; }
    }

    private void Awake()
    {
        mPlayerLogic = this.GetComponentWithAssert<PlayerLogic>();
        mPlayerSpawnEffect = this.GetComponentWithAssert<PlayerSpawnEffect>();
        // Stays off until one of the interaction calls turns it on, so Update runs only while a
        // blend is in progress.
        enabled = false;
    }

    private void Update()
    {
        if (IsInteracting)
        {
            // Uses unscaled time, matching the animator that StartInteracting switches to unscaled
            // time.
            mInteractionTimer += Time.unscaledDeltaTime;
            if (mInteractionTimer >= SpawnEffectParams.SpawnEffectDuration)
            {
                mInteractionTimer = SpawnEffectParams.SpawnEffectDuration;

                IsInteracting = false;
                mPlayerSpawnEffect.EndBlend();
                enabled = false;
            }

            mPlayerSpawnEffect.SetBlendWeight(InteractionProgress);
        }
        else
        {
            mInteractionTimer -= Time.unscaledDeltaTime;
            if (mInteractionTimer <= 0)
            {
                mInteractionTimer = 0;
                mPlayerSpawnEffect.EndBlend();
                enabled = false;
            }

            mPlayerSpawnEffect.SetBlendWeight(1.0f - InteractionProgress);
        }
    }

    public void StartInteracting()
	{
        mTimeMachineStateID = TimeMachine.instance.FreezeTime(TimeStateFlag.None);
        mPlayerLogic.MyPlayerXFModels.GetAnimatorCurrent().updateMode = AnimatorUpdateMode.UnscaledTime;
        
        PlayerSpawnEffect.SpawnEffectParams spawnEffectParams = SpawnEffectParams;
		spawnEffectParams.StartWeight = InteractionProgress;
        // The effect gets no duration of its own; Update sets its weight every frame instead.
        spawnEffectParams.SpawnEffectDuration = 0.0f;
		mPlayerSpawnEffect.ShowDespawnEffect(spawnEffectParams);
        mPlayerSpawnEffect.SetBlendEnabled(false);

		IsInteracting = true;
        enabled = true;
	}

	public void StopInteracting()
	{
        // Releases the freeze with the ID saved by StartInteracting, so that call must come first.
        TimeMachine.instance.ResetTime(mTimeMachineStateID);
        mPlayerLogic.MyPlayerXFModels.GetAnimatorCurrent().updateMode = AnimatorUpdateMode.Normal;

        PlayerSpawnEffect.SpawnEffectParams spawnEffectParams = SpawnEffectParams;
		// A reversed blend picks up where the last one stopped: stopping at progress 0.25 gives
		// the respawn effect a start weight of 0.75.
		spawnEffectParams.StartWeight = 1.0f - InteractionProgress;
		spawnEffectParams.SpawnEffectDuration = 0.0f;
		mPlayerSpawnEffect.ShowSpawnEffect(spawnEffectParams);
        mPlayerSpawnEffect.SetBlendEnabled(false);
        
		IsInteracting = false;
        enabled = true;
	}
}
