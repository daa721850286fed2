/// <summary>
/// Gives the base class's per-frame RTPC the weight of one animator layer.
/// </summary>
public class BindAnimatorLayerWeightToRTPC : BindAnimatorValueToRTPC
{
    public int LayerIndex;

    protected override float GetValue()
    {
        return mAnimator.GetLayerWeight(LayerIndex);
    }
}
