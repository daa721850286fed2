using UnityEngine;

[RequireComponent(typeof(CapsuleCollider))]
public class CapsuleController : MonoBehaviour
{
    public float DefaultBlendDuration = 0.1f;

    private CapsuleCollider mCapsuleCollider;
    private ObjectEventDispatcher mObjectEventDispatcher;
    private CapsuleControllerResizeEvent mResizeEvent = new CapsuleControllerResizeEvent();
    private int mLayerMask = Physics.DefaultRaycastLayers;

    private float mDefaultRadius;
    private float mDefaultHeight;
    private Vector3 mDefaultCenter;

    private float mStartRadius;
    private float mStartHeight;
    private Vector3 mStartCenter;
    private float mTargetRadius;
    private float mTargetHeight;
    private Vector3 mTargetCenter;
    private float mBlendDuration;
    private float mBlendTime;
    private bool mIsBlending;

    void Awake()
    {
        mCapsuleCollider = GetComponent<CapsuleCollider>();
        mObjectEventDispatcher = GetComponent<ObjectEventDispatcher>();
        mDefaultRadius = mCapsuleCollider.radius;
        mDefaultHeight = mCapsuleCollider.height;
        mDefaultCenter = mCapsuleCollider.center;
    }

    void FixedUpdate()
    {
        if (!mIsBlending)
        {
            return;
        }

        mBlendTime += Time.fixedDeltaTime;
        float t = mBlendDuration > 0f ? Mathf.Clamp01(mBlendTime / mBlendDuration) : 1f;
        Apply(Mathf.Lerp(mStartRadius, mTargetRadius, t), Mathf.Lerp(mStartHeight, mTargetHeight, t), Vector3.Lerp(mStartCenter, mTargetCenter, t));
        if (t >= 1f)
        {
            mIsBlending = false;
        }
    }

    public void SetLayerMask(int layerMask)
    {
        mLayerMask = layerMask;
    }

    public void SetTargetConfig(CapsuleControllerConfig config)
    {
        SetTargetConfig(config, DefaultBlendDuration);
    }

    public void SetTargetConfig(CapsuleControllerConfig config, float blendDuration)
    {
        BlendTo(config.Radius, config.Height, config.Center, blendDuration);
    }

    public void SetTargetConfigDefault()
    {
        BlendTo(mDefaultRadius, mDefaultHeight, mDefaultCenter, DefaultBlendDuration);
    }

    public void CompleteBlending()
    {
        if (mIsBlending)
        {
            mIsBlending = false;
            Apply(mTargetRadius, mTargetHeight, mTargetCenter);
        }
    }

    public bool IsCapsuleCollidingAhead(Vector3 offset, int layerMask)
    {
        float radius = mCapsuleCollider.radius;
        float halfLine = Mathf.Max(0f, mCapsuleCollider.height * 0.5f - radius);
        Vector3 center = transform.TransformPoint(mCapsuleCollider.center) + offset;
        Vector3 up = transform.up * halfLine;
        return Physics.CheckCapsule(center - up, center + up, radius, layerMask, QueryTriggerInteraction.Ignore);
    }

    private void BlendTo(float radius, float height, Vector3 center, float blendDuration)
    {
        mStartRadius = mCapsuleCollider.radius;
        mStartHeight = mCapsuleCollider.height;
        mStartCenter = mCapsuleCollider.center;
        mTargetRadius = radius;
        mTargetHeight = height;
        mTargetCenter = center;
        mBlendDuration = blendDuration;
        mBlendTime = 0f;
        mIsBlending = true;
        if (blendDuration <= 0f)
        {
            CompleteBlending();
        }
    }

    private void Apply(float radius, float height, Vector3 center)
    {
        mCapsuleCollider.radius = radius;
        mCapsuleCollider.height = height;
        mCapsuleCollider.center = center;
        if (mObjectEventDispatcher)
        {
            mResizeEvent.Center = center;
            mResizeEvent.Radius = radius;
            mResizeEvent.Height = height;
            mObjectEventDispatcher.Dispatch(mResizeEvent);
        }
    }
}
