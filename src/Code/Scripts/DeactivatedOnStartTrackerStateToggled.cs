/// <summary>
/// StateToggled subtype with no members of its own, referenced by DeactivatedOnStartTracker.
/// </summary>
public class DeactivatedOnStartTrackerStateToggled : StateToggled
{
}
