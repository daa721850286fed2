/// <summary>
/// Base class for all element hud show events.
/// </summary>
public class ElementHUDShow : EventParams
{
    /// <summary>
    /// Defaults to false, and each subclass below has only a parameterless constructor, so Display
    /// stays false unless the caller assigns it after construction.
    /// </summary>
    public bool Display;

    public ElementHUDShow()
    {
    }

    /// <summary>
    /// Only the base type takes the display flag directly.
    /// </summary>
    public ElementHUDShow(bool display)
    {
        Display = display;
    }
}

/// <summary>
/// Each subclass adds no data. Its distinct type gives listeners a separate event channel per HUD
/// element.
/// </summary>
public class TrowzerHUDShow : ElementHUDShow 
{
    public TrowzerHUDShow()
    {
    }
}
public class QuillHUDShow : ElementHUDShow
{
    public QuillHUDShow()
    {
    }
}

public class ButterflyHUDShow : ElementHUDShow 
{
    public ButterflyHUDShow()
    {
    }
}

public class TonicIngredientsHUDShow : ElementHUDShow
{
    public TonicIngredientsHUDShow()
    {
    }
}

public class BeeGuardHUDShow : ElementHUDShow
{
    public BeeGuardHUDShow()
    {
    }
}
