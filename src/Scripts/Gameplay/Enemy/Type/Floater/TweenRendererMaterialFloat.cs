using UnityEngine;

public class TweenRendererMaterialFloat : MonoBehaviour, IResettable
{
    public Renderer Renderer;
    public string PropertyName;
    public float Start;
    public float End = 1f;
    public TweenParams Params;

    private TweenFloat mTween = new TweenFloat();

    void Awake()
    {
        if (Renderer == null)
        {
            Renderer = GetComponent<Renderer>();
        }
        DoReset();
    }

    public void DoReset()
    {
        mTween.ChangeTweenParameters(Start, End, Params);
        Renderer.material.SetFloat(PropertyName, Start);
    }

    void Update()
    {
        Renderer.material.SetFloat(PropertyName, mTween.TweenValue());
        if (!mTween.IsTweening())
        {
            enabled = false;
        }
    }
}
