/*
 * Swarm that places each bee on one of a fixed list of hook transforms. mEmptyHooks holds the
 * hooks that have no bee. Creating a bee, or reserving a target for an incoming bee, takes the
 * last free hook, and popping a bee returns its parent hook to the list. Incoming bees are
 * parented to their reserved hook when they arrive.
 */
using System.Collections.Generic;

using UnityEngine;

public class TransformsBeeSwarm : BeeSwarm {
    public List<Transform> Hooks;

    private List<Transform> mEmptyHooks = new List<Transform>();

    public override void Initialise() {
        mEmptyHooks.Clear();
        mEmptyHooks.AddRange(Hooks);
        base.Initialise();
    }

    protected override Bee CreateBee() {
        if (!DestroyableMonoBehaviourSingleton<GameObjectPooler>.exists) {
            return null;
        }

        // Needs at least one free hook.
        Transform emptyHook = mEmptyHooks[mEmptyHooks.Count - 1];
        PoolableGameObject newBee = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(BeePrefab, emptyHook);
        // Gives the bee the prefab's world scale expressed in this swarm's local space.
        newBee.transform.localScale = transform.InverseTransformVector(BeePrefab.transform.lossyScale);
        newBee.transform.rotation = Quaternion.identity;
        mEmptyHooks.Remove(emptyHook);
        Bee bee = newBee.GetComponentWithAssert<Bee>();
        // Clears any trail the pooled bee kept from where it was last used.
        bee.TrailRenderer.Clear();
        return bee;
    }

    protected override Bee PopBee() {
        Bee bee = mBees[mBees.Count - 1];
        mBees.Remove(bee);
        mEmptyHooks.Add(bee.transform.parent);
        bee.transform.parent = null;
        return bee;
    }

    protected override IBeeTransitionTarget GetBeeAttachTarget() {
        return new BeeTransitionTargetTransform() {
            Transform = GetEmptyTransform()
        };
    }

    private Transform GetEmptyTransform() {
        Transform emptyTransform = mEmptyHooks[mEmptyHooks.Count - 1];
        mEmptyHooks.Remove(emptyTransform);
        return emptyTransform;
    }

    protected override void OnIncomingBeeArrived(BeeTransitionEnd ev) {
        base.OnIncomingBeeArrived(ev);
        BeeTransitionTargetTransform targetTransform = ev.Target as BeeTransitionTargetTransform;
        ev.Bee.transform.parent = targetTransform.Transform;
    }
}
