/// <summary>
/// Returns elapsedTime / duration unchanged, ignores the ease argument, and accepts only the Linear
/// type.
/// </summary>
public class LinearTween : TweenInterpolator
{
    public override float GetT( float elapsedTime, float duration, ETweens ease )
    {
        return elapsedTime / duration;
    }

    public override bool IsSuitableEaseType( ETweens easeType )
    {
        return easeType == ETweens.Linear;
    }
}
