/// <summary>
/// Event parameter type with no fields of its own.
/// </summary>
public class ControllerMapperChangeEvent : EventParams
{
}
