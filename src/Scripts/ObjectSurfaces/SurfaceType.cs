public enum SurfaceType
{
    Default,
    Sticky,
    Slippery
}
