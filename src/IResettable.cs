/// <summary>
/// An object that can be put back to its starting state (level reset, respawn, return to a pool).
/// </summary>
public interface IResettable
{
    void DoReset();
}
