/// <summary>
/// Tracks sticky wall patches using only the base tracker behaviour.
/// </summary>
public class StickyWallTracker : StickyTracker<StickyWall>
{
}
