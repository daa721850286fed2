public enum PlayerCameraTypes
{
    Default,
    Scene2D,
    Scene3D
}
