/*
 * Fires a burst of pooled quill pickups from this object's position. SpawnQuillExplosion only
 * turns on Update, which then gets and fires quills. With a zero StaggeredFireInterval it fires
 * them in batches of up to ten per frame. Otherwise it fires groups of StaggeredAmountPerFire each
 * time a countdown expires. Firing the last quill starts the QuillieFlash flash-out, and its
 * completion event or DoReset returns every quill wrapper and game object to their pools.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuillExplosion : MonoBehaviour, IResettable {
    /// <summary>
    /// Caps the work per frame in burst mode; for example, 15 quills are spread as 10 in one frame
    /// and 5 in the next.
    /// </summary>
    private const int MaxQuillsToGenerateInSingleFrame = 10;
    public Transform QuillsParentTransform;
    public QuillExplosionParams Params;

    /// <summary>
    /// Pools the plain Quill wrapper objects, which are separate from the game objects taken from
    /// GameObjectPooler.
    /// </summary>
    private ObjectPool<Quill> mQuillPool;
    private List<Quill> mQuills;
    private QuillieFlash mQuillFlash;
    private float mRadiusMin;
    private float mNextFireCountdown;
    /// <summary>
    /// Index of the next quill to fire, which also counts the quills fired so far; Update turns
    /// itself off once it equals QuillsToSpawn.
    /// </summary>
    private int mCurrentStaggeredQuill;

    private void Awake() {
        mQuillFlash = QuillsParentTransform.GetComponentWithAssert<QuillieFlash>();
        mQuills = new List<Quill>(Params.QuillsToSpawn);
        mQuillPool = new ObjectPool<Quill>(Params.QuillsToSpawn);
        // Keeps Update off until SpawnQuillExplosion turns it on.
        enabled = false;
        // Unsubscribed in OnDestroy; the flash-out completion is what hands the quills back to
        // their pools.
        mQuillFlash.OnFlashOutComplete += OnQuillsFlashOutComplete;
    }

    private void OnDestroy() {
        mQuillFlash.OnFlashOutComplete -= OnQuillsFlashOutComplete;
    }

    private void Update() {

        if (mCurrentStaggeredQuill < Params.QuillsToSpawn) {
            if (Params.StaggeredFireInterval == 0) {
                // Counts from fired quills, and the loop below fires only the entries that
                // InitialiseQuills just appended.
                int amountLeft = Params.QuillsToSpawn - mCurrentStaggeredQuill;
                int amountToGenerate = Mathf.Min(amountLeft, MaxQuillsToGenerateInSingleFrame);
                InitialiseQuills(amountToGenerate);
                for (int i = mCurrentStaggeredQuill; i < mQuills.Count; i++) {
                    FireQuill(i);
                }
            } else if (MoveMath.CountdownToZeroStatus(ref mNextFireCountdown) <= 0) {
                DoIndividualQuillSpawn();
            }
        }

        // Only equality is checked, so the count must never pass QuillsToSpawn; both spawn paths
        // clamp to the remaining amount.
        bool allQuillsSpawned = mCurrentStaggeredQuill == Params.QuillsToSpawn;
        if (allQuillsSpawned) {
            enabled = false;
        }
    }

    // Init quills - not actually firing them.
    private void InitialiseQuills(int quantity) {
        for (int i = 0; i < quantity; i++) {
            // Each quill pairs a pooled wrapper with a pooled prefab instance, and caches the
            // QuillPickup and the Rigidbody of its Dynamic object so that firing needs no lookups.
            Quill quill = mQuillPool.GetFromPool();
            quill.PoolableGameObject = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(Params.QuillPrefab);
            quill.QuillPickup = quill.PoolableGameObject.GetComponent<QuillPickup>();
            quill.Rigidbody = quill.QuillPickup.Dynamic.GetComponentWithAssert<Rigidbody>();
            mQuills.Add(quill);
            // Registers the quill with the flash so the flash-out can act on it later.
            mQuillFlash.AddQuill(quill.QuillPickup);
        }
    }

    private void ClearQuills() {
        // Walks backwards so that RemoveAt never shifts entries that have not been visited yet.
        for (int i = mQuills.Count - 1; i >= 0; i--) {
            mQuills[i].Despawn();
            // Both the wrapper and its game object go back to their own pools before the entry is
            // dropped.
            mQuillPool.ReturnToPool(mQuills[i], true);
            mQuills[i].PoolableGameObject.ReturnToPool();
            mQuills.RemoveAt(i);
        }
    }

    public void SpawnQuillExplosion() {

        // Early out for when this explosion is reused, but has zero rewards dispenses into scene when switching actors.  No need in enabling our update method also.
        if (Params.QuillsToSpawn == 0) {
            return;
        }

        // Minimum radius as a fraction of the full impulse; the defaults give 5 / 10 = 0.5, and
        // FireQuill scales the sampled vector back up by ImpulseMax.
        mRadiusMin = Params.ImpulseMin / Params.ImpulseMax;
        
        enabled = true;
    }

    private void DoIndividualQuillSpawn() {
        // Uses the number already initialised rather than the number fired. For example, with 15
        // quills, 4 per group and 12 already made, only min(4, 3) = 3 more are created.
        int amountLeft = Params.QuillsToSpawn - mQuills.Count;
        InitialiseQuills(Mathf.Min(Params.StaggeredAmountPerFire, amountLeft));
        
        // The counter i only limits the group size; FireQuill advances mCurrentStaggeredQuill,
        // which picks the next index and also stops the loop when the list runs out.
        for (int i = 0; i < Params.StaggeredAmountPerFire && mCurrentStaggeredQuill < mQuills.Count; i++) {
            FireQuill(mCurrentStaggeredQuill);
        }
        
        mNextFireCountdown = Params.StaggeredFireInterval;
    }

    private void FireQuill(int index) {

        // Every quill starts at the explosion origin before it is spawned and pushed.
        mQuills[index].QuillPickup.transform.position = transform.position;
        mQuills[index].Spawn(Params.EnableCollectionDelay);

        // Samples a vector in a sector around Vector2.up whose width is DistibutionAngle, with
        // mRadiusMin passed as the minimum radius.
        Vector2 unitCircleSector = RandomUtils.InsideUnitCircleSector(Params.DistibutionAngle, Vector2.up, mRadiusMin);
        Vector3 impulse = Params.ImpulseMax * (Vector3) unitCircleSector;
        // Exaggerates the vertical part; with the default of 1.5, a y of 6 becomes 9.
        impulse.y *= Params.ImpulseYMultiplier;

        mQuills[index].QuillPickup.EnableGravity(true);
        mQuills[index].Rigidbody.AddForce(impulse, ForceMode.Impulse);

        // Only the quill at index QuillsToSpawn - 1 starts the flash-out, so it begins once the
        // whole set has been launched.
        if (index == Params.QuillsToSpawn - 1) {
            mQuillFlash.StartFlashOut();   
        }

        mCurrentStaggeredQuill = index + 1;
    }

    /// <summary>
    /// Bundles the pooled game object with its cached pickup and rigidbody, and records the
    /// collection delay given at spawn time.
    /// </summary>
    private class Quill {
        public PoolableGameObject PoolableGameObject;
        public Rigidbody Rigidbody;
        public QuillPickup QuillPickup;
        public float EnableCollectionCountdown;
        
        public void Spawn(float enableCollectionCountdown) {
            QuillPickup.DoSpawn();
            EnableCollectionCountdown = enableCollectionCountdown;
        }

        public void Despawn() {
            QuillPickup.Despawn();
            EnableCollectionCountdown = 0;
        }
    }

    public void DoReset() {
        // Returns all quills first, then rewinds the fire index and countdown so that a later
        // SpawnQuillExplosion fires from the start.
        ClearQuills();
        mNextFireCountdown = 0;
        mCurrentStaggeredQuill = 0;
        enabled = false;
    }

    private void OnQuillsFlashOutComplete() {
        // Leaves mCurrentStaggeredQuill at its final count, so Update has nothing to fire until
        // DoReset sets it back to zero.
        ClearQuills();
    }

}
