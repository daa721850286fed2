/*
 * Plays audio for a back-and-forth tween: subclasses call OnTweenerStart and OnTweenerFinish,
 * which post events chosen by the current leg. While moving, Update pushes the subclass's
 * normalised speed to an audio parameter. The component stays disabled outside a tween, so Update
 * only runs mid-tween.
 */
using UnityEngine;

public abstract class TweenSoundEffects : MonoBehaviour
{
    [Header("Optional override, will use this object if null")]
    public GameObject PlayOn;
    public ObjectEventDispatcher ObjectEventDispatcher;

    public SerialisedWwiseID OnMovementStartAtA;
    public SerialisedWwiseID OnMovementFinishAtA;

    public SerialisedWwiseID OnMovementStartAtB;
    public SerialisedWwiseID OnMovementFinishAtB;

    public SerialisedWwiseID SpeedToParameter;
    [ReadOnly] public float Speed;

    private bool mDirection;

    private GameObject TargetGameObject
    {
        // Unity's object truthiness makes a missing or destroyed PlayOn fall back to this object.
        get { return !PlayOn ? gameObject : PlayOn; }
    }

    protected virtual void Awake()
    {
        if (!ObjectEventDispatcher)
        {
            ObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        }

        enabled = false;
    }

    protected void OnTweenerStart()
    {
        SerialisedWwiseID wwiseId = !mDirection ? OnMovementStartAtA : OnMovementStartAtB;

        if (wwiseId.IsValid())
        {
            AudioEngine.PostEvent(wwiseId, TargetGameObject);
        }

        if (SpeedToParameter.IsValid())
        {
            enabled = true;
        }
    }

    protected void OnTweenerFinish()
    {
        // A leg from A finishes at B: with mDirection false the start posts AtA and the finish
        // posts AtB, then the flip makes the next leg post AtB, then AtA.
        SerialisedWwiseID wwiseId = !mDirection ? OnMovementFinishAtB : OnMovementFinishAtA;
        if (wwiseId.IsValid())
        {
            AudioEngine.PostEvent(wwiseId, TargetGameObject);
        }

        mDirection = !mDirection;

        // One last update after the flip sends the final speed before Update stops.
        UpdateSpeed();

        enabled = false;
    }

    private void Update()
    {
        UpdateSpeed();
    }

    private void UpdateSpeed()
    {
        if (SpeedToParameter.IsValid())
        {
            Speed = GetNormalisedSpeed();
            AudioEngine.SetRTPCValue(SpeedToParameter, Speed, TargetGameObject);
        }
    }

    protected abstract float GetNormalisedSpeed();
}
