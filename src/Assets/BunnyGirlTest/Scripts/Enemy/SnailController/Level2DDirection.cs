// A direction in the plane of a 2D level.
public enum Level2DDirection
{
    None,
    Left,
    Right,
    Up,
    Down
}
