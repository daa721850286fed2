/// <summary>
/// Event parameter type with no data beyond its base.
/// </summary>
public class TrowzaMenuClosed : EventParams
{
    public TrowzaMenuClosed() : base() { }
}
