/// <summary>
/// Value returns ConstantValue when UseConstant is true, otherwise Variable.Value, which needs
/// Variable assigned.
/// </summary>
[System.Serializable]
public class FloatReference
{
    public bool UseConstant = true;
    public float ConstantValue;
    public FloatVariable Variable;

    public float Value => UseConstant ? ConstantValue : Variable.Value;
}
