/*
 * Before this camera culls, has the QuillieRenderer singleton update and draw its quillies for it.
 */
using UnityEngine;

public class QuillieCameraUpdate : MonoBehaviour
{
    private Camera gameCamera;

    private void Awake()
    {
        gameCamera = GetComponent<Camera>();
    }

    private void OnPreCull()
    {
        QuillieRenderer.instance.UpdateCamera(gameCamera);
    }
}
