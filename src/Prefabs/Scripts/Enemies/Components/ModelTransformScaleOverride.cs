/*
 * Combines any number of scale multipliers on each model transform, found through ModelHookLookup
 * by hook ID, and applies their product every frame. The public AddScaleModifier and
 * RemoveScaleModifier resolve the hook, update a pooled record for that transform in
 * mScaleOverrides, and dispatch an added or removed event. Update sets every tracked transform
 * back to unit scale, and LateUpdate then multiplies whatever scale the transform has by the
 * combined modifiers, so the result does not compound across frames. The component enables itself
 * while any record exists and disables itself when the last one is removed.
 */
using UnityEngine;
using System.Collections.Generic;

[DisallowMultipleComponent]
[RequireComponent(typeof(ModelHookLookup))]
public class ModelTransformScaleOverrider : MonoBehaviour
{
    /// <summary>
    /// When true, a hook with no model transform is skipped quietly; the value is passed negated as
    /// the assert argument of GetModelTransform.
    /// </summary>
    public bool AllowMissingTransforms;
    private ModelHookLookup mModelHookLookup;
    private const int PoolSize = 10;
    private ModelTransformScaleAddedEvent mModelTransformScaleAddedEvent;
    private ModelTransformScaleRemovedEvent mModelTransformScaleRemovedEvent;

    /// <summary>
    /// Holds one transform and the modifiers stacked on it; instances come from mScaleOverridePool
    /// and are reused.
    /// </summary>
    private class ScaleOverride
    {
        public Transform Transform;
        /// <summary>
        /// Duplicates are allowed, so a modifier added twice applies twice and needs two removals.
        /// </summary>
        public List<ModelTransformScale> ScaleModifiers = new List<ModelTransformScale>(3);
    
        /// <summary>
        /// Component-wise product of all modifiers, starting from one; for example (2,1,1) and
        /// (1,0.5,1) give (2,0.5,1), and an empty list gives (1,1,1).
        /// </summary>
        public Vector3 Scale
        {
            get
            {
                Vector3 scale = Vector3.one;
                for (int i = 0; i < ScaleModifiers.Count; ++i)
                {
                    ModelTransformScale scaleModifier = ScaleModifiers[i];
                    scale = Vector3.Scale(scale, scaleModifier.Scale);
                }
                return scale;
            }
        }

        public void Initialise(Transform transform)
        {
            Transform = transform;
            ScaleModifiers.Clear();
        }

        public void Reset()
        {
            Transform = null;
        }
    }

    private ObjectPool<ScaleOverride>
        mScaleOverridePool = new ObjectPool<ScaleOverride>(PoolSize, scaleOverride => scaleOverride.Reset());

    private List<ScaleOverride> mScaleOverrides = new List<ScaleOverride>(PoolSize);

    private void Awake()
    {
        mModelHookLookup = this.GetComponentWithAssert<ModelHookLookup>();
        mModelTransformScaleAddedEvent = new ModelTransformScaleAddedEvent() {ModelTransformScaleOverrrider = this};
        mModelTransformScaleRemovedEvent = new ModelTransformScaleRemovedEvent() {ModelTransformScaleOverrrider = this};
        // Starts disabled unless records already exist, so Update and LateUpdate do no work until
        // a modifier is added.
        enabled = mScaleOverrides.Count > 0;
    }

    void Update()
    {
	    for (int i = 0; i < mScaleOverrides.Count; ++i)
        {
	        ScaleOverride scaleOverride = mScaleOverrides[i];
	        // Without this reset, LateUpdate would multiply last frame's result again, so a
	        // modifier of 2 would give 2, 4, 8 over successive frames.
	        scaleOverride.Transform.localScale = Vector3.one;
	    }
    }

    void LateUpdate()
    {
	    for (int i = 0; i < mScaleOverrides.Count; ++i)
        {
	        ScaleOverride scaleOverride = mScaleOverrides[i];

            // Multiplying the current scale lets the modifiers stack on top of anything that set
            // the scale after Update.
            scaleOverride.Transform.localScale = new Vector3(
                scaleOverride.Transform.localScale.x * scaleOverride.Scale.x,
                scaleOverride.Transform.localScale.y * scaleOverride.Scale.y,
                scaleOverride.Transform.localScale.z * scaleOverride.Scale.z);
        }
    }

    private ScaleOverride FindScaleOverride(Transform transform)
    {
        for (int i = 0; i < mScaleOverrides.Count; ++i)
        {
            ScaleOverride scaleOverride = mScaleOverrides[i];
            if (scaleOverride.Transform == transform)
            {
                return scaleOverride;
            }
        }
        return null;
    }

    private ScaleOverride FindOrAddScaleOverride(Transform transform)
    {
        ScaleOverride scaleOverride = FindScaleOverride(transform);
        if (scaleOverride == null)
        {
            scaleOverride = mScaleOverridePool.GetFromPool();
            scaleOverride.Initialise(transform);
            mScaleOverrides.Add(scaleOverride);
        }

        return scaleOverride;
    }

    public void AddScaleModifier(ModelHookID modelHookID, ModelTransformScale scaleModifier)
    {
        Transform modelTransform = mModelHookLookup.GetModelTransform(modelHookID, assert: !AllowMissingTransforms);

        // A missing transform ends the call with no event dispatched.
        if (!modelTransform)
        {
            return;
        }

        AddScaleModifier(modelTransform, scaleModifier);

        // The same event object is reused, so its fields hold only the latest call's values.
        mModelTransformScaleAddedEvent.ModelHookID = modelHookID;
        mModelTransformScaleAddedEvent.ModelTransformScale = scaleModifier;
        EventDispatcher<ModelTransformScaleAddedEvent>.Dispatch(mModelTransformScaleAddedEvent);
    }

    private void AddScaleModifier(Transform transform, ModelTransformScale scaleModifier)
    {
        ScaleOverride scaleOverride = FindOrAddScaleOverride(transform);

        scaleOverride.ScaleModifiers.Add(scaleModifier);
        enabled = true;
    }

    public void RemoveScaleModifier(ModelHookID modelHookID, ModelTransformScale scaleModifier)
    {
        Transform modelTransform = mModelHookLookup.GetModelTransform(modelHookID, assert: !AllowMissingTransforms);

        if (!modelTransform)
        {
            return;
        }
        
        RemoveScaleModifier(modelTransform, scaleModifier);

        mModelTransformScaleRemovedEvent.ModelHookID = modelHookID;
        mModelTransformScaleRemovedEvent.ModelTransformScale = scaleModifier;
        EventDispatcher<ModelTransformScaleRemovedEvent>.Dispatch(mModelTransformScaleRemovedEvent);
    }

    private void RemoveScaleModifier(Transform transform, ModelTransformScale scaleModifier)
    {
        ScaleOverride scaleOverride = FindScaleOverride(transform);
        if (scaleOverride == null)
        {
            return;
        }

        // Removes only the first matching entry; a modifier not in the list changes nothing.
        scaleOverride.ScaleModifiers.Remove(scaleModifier);

        // An emptied record is released, and its transform goes back to unit scale.
        if (scaleOverride.ScaleModifiers.Count == 0)
        {
            RemoveScaleOverride(scaleOverride);
        }

        if (mScaleOverrides.Count == 0)
        {
            enabled = false;
        }
    }

    /// <summary>
    /// Returns the combined multiplier for a tracked transform, but the current localScale for an
    /// untracked one.
    /// </summary>
    public Vector3 GetScaleForTransform(Transform transform)
    {        
        for (int i = 0; i < mScaleOverrides.Count; ++i)
        {
            ScaleOverride scaleOverride = mScaleOverrides[i];
            if (scaleOverride.Transform == transform)
            {
                return scaleOverride.Scale;
            }
        }
        return transform.localScale;
    }

    private void RemoveScaleOverride(ScaleOverride scaleOverride)
    {
        // Scale must be set here, before the pool's reset callback clears Transform.
        scaleOverride.Transform.localScale = Vector3.one;
        mScaleOverridePool.ReturnToPool(scaleOverride, true);
        mScaleOverrides.Remove(scaleOverride);
    }
}
