using System;
using UnityEngine;

/// <summary>
/// Armour is the bee count, split into real and cheated bees. Losses are taken from cheated bees
/// first.
/// </summary>
public class PlayerBeeGuardArmour : HealthArmour
{
    private int mRealBees;

    private int mCheatedBees;

    private PlayerLogic mPlayerLogic;

    /// <summary>
    /// Callers only ever see the total; the real/cheated split stays internal.
    /// </summary>
    public override int CurrentArmour
    {
        get { return mRealBees + mCheatedBees; }
    }

    public int NumBeesAtStartOfStage { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        mPlayerLogic = this.GetComponentWithAssert<PlayerLogic>();
        EventDispatcher<StartLevelEvent>.Subscribe(OnStartLevelEvent);
    }

    private void OnDestroy()
    {
        EventDispatcher<StartLevelEvent>.Unsubscribe(OnStartLevelEvent);
    }

    public override int SubtractFromArmour(int armourToSubtract)
    {
        int armourSubtracted = base.SubtractFromArmour(armourToSubtract);
        if (armourToSubtract > armourSubtracted)
        {
            // No more armour after subtracting, which is actually a lot of bees left, so give the user some time
            // to see the bee count dwindle and make some sense of it.
            mPlayerLogic.MyPlayerMaterial.StartFlash(mPlayerLogic.MyPlayerAttackable.GetRecoveryWindowDurationCurrent(), false);
        }

        return armourSubtracted;
    }

    public override void DoReset()
    {
        base.DoReset();

        // Totally clear out armour first
        ClearArmour();

        // You only have bee gudards if you've got worlditem tagged as such
        bool hasBeeGuards = (DestroyableMonoBehaviourSingleton<WorldInfo>.exists &&
                             DestroyableMonoBehaviourSingleton<WorldInfo>.instance.UseBeeGuards &&
                             MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState !=
                                LevelState.State2);  // Don't reduce state2 lose counter

        if (hasBeeGuards)
        {
            SavegameManager savegameManager = MonoBehaviourSingleton<SavegameManager>.instance;
            int fewestBeesLostUntilStage = savegameManager.GetFewestBeesLostUntilStage();

            // The max is the saved bee guard count minus the fewest lost until this stage, floored
            // at 0, plus cheated bees. For example, 30 - 12 gives 18, and 5 - 12 clamps to 0.
            SetMaxArmour(Mathf.Max(0, savegameManager.GetAllBeeGuardCount() - fewestBeesLostUntilStage) + mCheatedBees);
            SetArmourToMax();
            ResetHudBeeCounter(true);
        }
    }

    public void ClearArmour()
    {
        // Also turns infinite off and hides the counter.
        Infinite = false;
        MaxArmour = 0;
        SetCurrentArmour(0);
        HideHudBeeCounter();
    }

    private int GetBeeGuardCount()
    {
        return CurrentArmour;
    }

    protected override void SetCurrentArmour(int armour)
    {
        // Example: 7 real and 3 cheated bees set to 5 gives a change of -5. The 3 cheated bees go
        // first, then real bees lose the other 2, leaving 5 real.
        int previousBeeGuards = CurrentArmour;
        int changeInBeeGaurds = armour - previousBeeGuards;
        if (changeInBeeGaurds < 0 && mCheatedBees > 0)
        {
            int beesToTakeFromCheatedBees = Mathf.Min(mCheatedBees, -changeInBeeGaurds);
            mCheatedBees -= beesToTakeFromCheatedBees;
            // We always want the same number of bees to be removed, but only
            // from the real bees. When we subtract a negative number from real
            // bees, it grows hence the following add.
            changeInBeeGaurds += beesToTakeFromCheatedBees;
        }

        // Increases always go to real bees; only decreases touch cheated bees.
        mRealBees += changeInBeeGaurds;
        // Listeners receive the total from before this change as the previous value.
        NotifyArmourAltered(previousBeeGuards);
        SetHudBeeCounterValue();

        // Dispatched on every call that leaves IsProtecting false, not only the first.
        if (!IsProtecting)
        {
            ObjEventDispatcher.Dispatch<PlayerBeeGuardArmourDepletedEvent>();
        }
    }

    public void SetInfinite(bool infinite)
    {
        Infinite = infinite;
        // The count itself doesn't change here, so the current total is passed as the previous
        // value.
        NotifyArmourAltered(CurrentArmour);
        SetHudBeeCounterValue();
    }

    /// <summary>
    /// The HUD helpers do nothing when no HudController exists, so armour can still change in
    /// scenes without a HUD.
    /// </summary>
    private void HideHudBeeCounter()
    {
        if (DestroyableMonoBehaviourSingleton<HudController>.exists)
        {
            DestroyableMonoBehaviourSingleton<HudController>.instance.bigBeeGuardCounterController.Hide(false);
        }
    }

    private void ResetHudBeeCounter(bool shouldShow)
    {
        if (DestroyableMonoBehaviourSingleton<HudController>.exists)
        {
            DestroyableMonoBehaviourSingleton<HudController>.instance.UpdateBigBeeGuardCounter(shouldShow);
        }
    }

    private void SetHudBeeCounterValue()
    {
        if (DestroyableMonoBehaviourSingleton<HudController>.exists)
        {
            DestroyableMonoBehaviourSingleton<HudController>.instance.SetBigBeeGuardCounter(CurrentArmour, false, Infinite);
        }
    }

    private void OnStartLevelEvent(StartLevelEvent ev)
    {
        // A snapshot taken at level start; later losses do not update it.
        NumBeesAtStartOfStage = CurrentArmour;
    }
}
