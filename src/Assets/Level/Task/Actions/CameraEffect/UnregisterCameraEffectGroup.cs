/*
 * Removes the blackboard's CameraEffectGroup from the camera's CameraEffectsRenderer and ends at
 * once.
 */
using ParadoxNotion.Design;

[Category("Scriptos/Camera"), Name("Unregister Camera Effect Group")]
public class UnregisterCameraEffectGroup : NodeCanvas.Framework.ActionTask
{
    public NodeCanvas.Framework.BBParameter<CameraEffectGroup> CameraEffectGroup;

    protected override string info
    {
        get
        {
            return string.Format("Unregister {0}", CameraEffectGroup);
        }
    }

    protected override void OnExecute()
    {
        // The renderer is fetched from the current camera on every run rather than cached, so a
        // changed camera is picked up.
        CameraEffectsRenderer renderer  = DestroyableMonoBehaviourSingleton<CameraManager>.instance.Camera.GetComponentWithAssert<CameraEffectsRenderer>();
        renderer.UnregisterEffectGroup(CameraEffectGroup.value);
        EndAction();
    }
}
