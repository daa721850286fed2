/// <summary>
/// A component whose settings can be given by a CustomizableComponentParameters component.
/// </summary>
public interface ICustomizableComponent
{
    System.Type GetCustomizableParametersType();
}
