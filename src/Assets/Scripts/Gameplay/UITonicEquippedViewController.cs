/// <summary>
/// For each icon, shows the preview of the active tonic of type i (icon i maps to Tonic.TonicType
/// i), or hides the icon with zero alpha when no tonic of that type is active.
/// </summary>
public class UITonicEquippedViewController : UIViewController
{
    public UIImageController[] TonicTypeIcons;

    public override void Show(bool immediate = false)
    {
        base.Show(immediate);

        TonicManager tonicManager = TonicManager.instance;

        for (int i = 0; i < TonicTypeIcons.Length; i++)
        {
            Tonic tonic = tonicManager.GetActiveTonicOfType((Tonic.TonicType)i);
            if(tonic)
            {
                TonicTypeIcons[i].TheSprite = tonic.Preview;
                TonicTypeIcons[i].Alpha = 1;
            }
            else
            {
                TonicTypeIcons[i].Alpha = 0;
            }
        }
    }
}
