/*
 * Every frame, feeds the Wwise object's distance from the managed camera's viewport into an RTPC
 * set on this game object.
 */
using UnityEngine;

public class AudioDistanceFromViewportTracker : MonoBehaviour
{
    private AkGameObj mAkGameObj;

    private void Awake()
    {
        mAkGameObj = this.GetComponentWithAssert<AkGameObj>();
    }

    private void Update()
    {
        Vector3 position = mAkGameObj.GetPosition();
        Camera camera = CameraManager.Instance.Camera;
        float distance = camera.GetDistanceFromViewport(position);
        AudioEngine.SetRTPCValue(AK.GAME_PARAMETERS.OFF_SCREEN_FAUX_ATTENUTION, distance, gameObject);
    }
}
