/*
 * A quill reward burst that flashes its spawned quills out and then returns itself to the pool. It
 * tracks every quill it spawned until that quill goes back to the pool on its own, for example
 * when collected. When the flash-out ends, or on reset or destroy, it returns the rest.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(QuillieFlash))]
[RequireComponent(typeof(PoolableGameObject))]
public class RewardQuillBurstController : RewardBurstController
{
    private QuillieFlash mQuillFlash;
    private PoolableGameObject mPoolable;
    /// <summary>
    /// Caching the delegate avoids an allocation for each quill when subscribing and unsubscribing.
    /// </summary>
    private System.Action<PoolableGameObject> mOnQuillReturnedToPool;

    /// <summary>
    /// Quills spawned by this burst that have not been returned to the pool yet.
    /// </summary>
    List<PoolableGameObject> mUncollectedQuills = new List<PoolableGameObject>();

    protected override void Awake() {
        base.Awake();
        mQuillFlash = this.GetComponentWithAssert<QuillieFlash>();
        mQuillFlash.OnFlashOutComplete += OnFlashOutCompleted;

        mPoolable = this.GetComponentWithAssert<PoolableGameObject>();
        mOnQuillReturnedToPool = OnQuillReturnedToPool;
    }

    public override void DoReset() {
        base.DoReset();
        ClearUncollected();
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        ClearUncollected();
        mQuillFlash.OnFlashOutComplete -= OnFlashOutCompleted;
    }

    void ClearUncollected() {
        for(int i = 0; i < mUncollectedQuills.Count; ++i) {
            // Unsubscribes before ReturnToPool so that OnQuillReturnedToPool does not remove
            // entries from the list while this loop walks it.
            if(!mUncollectedQuills[i].IsCurrentlyPooled) {
                mUncollectedQuills[i].OnReturnedToPool -= mOnQuillReturnedToPool;
                mUncollectedQuills[i].ReturnToPool();
            }
        }
        mUncollectedQuills.Clear();
    }

    private void OnFlashOutCompleted() {
        ClearUncollected();
        // Returns the burst itself only after its quills, so nothing it spawned is left live.
        mPoolable.ReturnToPool();
    }

    protected override void SpawnReward() {
        base.SpawnReward();

        // The flash-out starts right after all quills are added to mQuillFlash.
        mQuillFlash.StartFlashOut();
    }

    protected override BasePickup SpawnPickup(LevelState levelState, int index) {
        var pickup = base.SpawnPickup(levelState, index);

        // Expects the reward prefab to be a QuillPickup; the flash and pooling tracking depend on
        // it.
        var quillPickup = (QuillPickup)pickup;
        var uncollectedQuillie = quillPickup.GetComponent<PoolableGameObject>();
        uncollectedQuillie.OnReturnedToPool += mOnQuillReturnedToPool;
        mUncollectedQuills.Add(uncollectedQuillie);

        mQuillFlash.AddQuill(quillPickup);
        return quillPickup;
    }

    private void OnQuillReturnedToPool(PoolableGameObject quill) {
        // A quill that went back to the pool on its own stops being tracked, so ClearUncollected
        // will not return it a second time.
        quill.OnReturnedToPool -= mOnQuillReturnedToPool;
        mUncollectedQuills.Remove(quill);
    }
}
