public interface IObjectSurfaceDetector
{
    ObjectSurfaceSettings GetObjectSurfaceSettings();
}
