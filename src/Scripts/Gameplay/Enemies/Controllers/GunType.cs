public enum GunType
{
    Static,
    Tracking,
    Triggered
}
