public enum ThrowableType
{
    Untagged,
    None = Untagged,
    Key
}
