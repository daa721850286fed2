using System;
using UnityEngine;

public class SpiderDropDownController : SpiderController, ICustomizableComponent
{
    private static readonly float DetectionDepth = 5f;

    [Serializable]
    public struct CustomParams
    {
        public GameObject AttachTo;
        public float MaxDropDistance;
        public float DetectionWidth;
        public bool UseTrigger;
    }

    public CustomParams Params;
    public float ReturnSpeed = 3f;
    public float GroundCheckDistance = 0.5f;

    public bool UsesTrigger { get { return Params.UseTrigger; } }
    public bool HasReachedMaxDistance { get { return mDropStartPosition.y - transform.position.y >= Params.MaxDropDistance; } }
    public bool GroundDetected { get { return Physics.Raycast(transform.position, Vector3.down, GroundCheckDistance, Layers.LayerDefault.Mask, QueryTriggerInteraction.Ignore); } }
    public bool PlayerDetected
    {
        get
        {
            if (UsesTrigger) return mPlayerInTrigger;
            return mPlayerTracker != null && GetDetectionBounds().Contains(mPlayerTracker.GetAsTransform().position);
        }
    }

    private Vector3 mDropStartPosition;
    private PlayerAIFocusTargetTracker mPlayerTracker;
    private bool mPlayerInTrigger;

    protected override void Awake()
    {
        base.Awake();
        mPlayerTracker = GetComponent<PlayerAIFocusTargetTracker>();
        mDropStartPosition = transform.position;
    }

    public void PrepareToDrop()
    {
        mDropStartPosition = transform.position;
    }

    public Vector3 GetReturnVector()
    {
        return mDropStartPosition - transform.position;
    }

    public float GetReturnDuration()
    {
        return ReturnSpeed > 0f ? GetReturnVector().magnitude / ReturnSpeed : 0f;
    }

    private Bounds GetDetectionBounds()
    {
        Vector3 centre = mDropStartPosition + Vector3.down * (Params.MaxDropDistance * 0.5f);
        return new Bounds(centre, new Vector3(Params.DetectionWidth, Params.MaxDropDistance, DetectionDepth));
    }

    public override void OnTriggerEnterEvent(Collider collider, EnemyControllerTriggerEventSender sender)
    {
        base.OnTriggerEnterEvent(collider, sender);
        if (collider.gameObject.layer == Layers.LayerPlayer.ID) mPlayerInTrigger = true;
    }

    public override void OnTriggerExitEvent(Collider collider, EnemyControllerTriggerEventSender sender)
    {
        base.OnTriggerExitEvent(collider, sender);
        if (collider.gameObject.layer == Layers.LayerPlayer.ID) mPlayerInTrigger = false;
    }

    public override void DoReset()
    {
        base.DoReset();
        mDropStartPosition = transform.position;
        mPlayerInTrigger = false;
    }

    public Type GetCustomizableParametersType()
    {
        return typeof(SpiderDropDownParameters);
    }
}
