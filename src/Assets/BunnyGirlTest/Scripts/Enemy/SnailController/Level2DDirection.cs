/// <summary>
/// A direction in the plane of a 2D level.
/// </summary>
public enum Level2DDirection
{
    None,
    Left,
    Right,
    Up,
    Down
}
