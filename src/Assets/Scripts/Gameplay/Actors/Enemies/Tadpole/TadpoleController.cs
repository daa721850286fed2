using System;

public class TadpoleController : EnemyController, ICustomizableComponent
{
    [Serializable]
    public struct CustomParams
    {
    }

    public CustomParams Params;

    public Type GetCustomizableParametersType()
    {
        return typeof(TadpoleParameters);
    }
}
