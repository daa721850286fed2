// A component whose settings can be given by a CustomizableComponentParameters component.
public interface ICustomizableComponent
{
    System.Type GetCustomizableParametersType();
}
