/// <summary>
/// Concrete debug menu singleton that only declares public reference fields.
/// </summary>
public class DebugMenu : DebugMenuBase<DebugMenu>
{
    public LayleeFlyBehaviour[] LayleeFlyBehaviours;
    public TonicLookup DemoTonicLookup;
    public TonicLookup DebugTonicLookup;
}
