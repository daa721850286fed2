using System;
using UnityEngine;

public class MaterialBlend : MonoBehaviour
{
    public Renderer Renderer;
    public Material StartMaterial;
    public Material EndMaterial;
    public Material FinalMaterial;
    public TweenParams TweenParams = new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear, Duration = 1f };
    public bool UseUnscaledTime;

    private TweenFloat mBlendTween = new TweenFloat();
    private Material mBlendMaterial;
    private float mStartWeight;
    private float mEndWeight = 1f;
    private float mBlendWeight;
    private Action mOnEndBlend;

    private void Awake()
    {
        if (Renderer == null)
        {
            Renderer = GetComponent<Renderer>();
        }
    }

    private void OnDestroy()
    {
        if (mBlendMaterial != null)
        {
            Destroy(mBlendMaterial);
        }
    }

    public void SubscribeEndBlendCallback(Action callback)
    {
        mOnEndBlend += callback;
    }

    public void UnsubscribeEndBlendCallback(Action callback)
    {
        mOnEndBlend -= callback;
    }

    public void SetBlendStartEnd(float startWeight, float endWeight)
    {
        mStartWeight = startWeight;
        mEndWeight = endWeight;
    }

    public void ResetBlend()
    {
        mBlendTween.ChangeTweenParameters(mStartWeight, mEndWeight, TweenParams);
        SetBlendWeight(mStartWeight);
    }

    public void Blend()
    {
        enabled = true;
    }

    public float GetBlendWeight()
    {
        return mBlendWeight;
    }

    public void SetBlendWeight(float blendWeight)
    {
        mBlendWeight = blendWeight;
        if (StartMaterial == null || EndMaterial == null)
        {
            return;
        }
        if (mBlendMaterial == null)
        {
            mBlendMaterial = new Material(StartMaterial);
        }
        mBlendMaterial.Lerp(StartMaterial, EndMaterial, blendWeight);
        if (Renderer != null)
        {
            Renderer.sharedMaterial = mBlendMaterial;
        }
    }

    public void EndBlend()
    {
        mBlendTween.InterruptTween();
        SetBlendWeight(mEndWeight);
        if (FinalMaterial != null && Renderer != null)
        {
            Renderer.sharedMaterial = FinalMaterial;
        }
        enabled = false;
        if (mOnEndBlend != null)
        {
            mOnEndBlend();
        }
    }

    private void Update()
    {
        float weight = mBlendTween.TweenValue(UseUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        SetBlendWeight(weight);
        if (!mBlendTween.IsTweening())
        {
            EndBlend();
        }
    }
}
