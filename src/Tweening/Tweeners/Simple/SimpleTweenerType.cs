public enum SimpleTweenerType
{
    Position,
    Rotation,
    Scale
}
