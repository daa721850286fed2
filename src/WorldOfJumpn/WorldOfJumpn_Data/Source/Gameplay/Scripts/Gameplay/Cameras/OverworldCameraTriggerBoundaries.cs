/*
 * Marks a trigger volume whose boundary settings are handed to the current OverworldCamera.
 * Entering the trigger adds them, leaving removes them unless the volume is the default, and
 * disabling removes them outside pause. The camera is looked up lazily from CameraManager and
 * cached on first success. Volumes flagged SetAsDefaultBoundaries store themselves in the static
 * Default during Start, and the last one to start wins. Editor gizmos draw the box and icons for
 * the enabled sides, and when the volume is selected they also draw a line to each boundary.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class OverworldCameraTriggerBoundaries : MonoBehaviour
{
    /// <summary>
    /// Default is shared by all instances and never cleared here; it holds the most recently
    /// started flagged volume.
    /// </summary>
    public static OverworldCameraTriggerBoundaries Default;

    public bool  SetAsDefaultBoundaries;

    public bool UseTopBoundary = true;
    public float TopBoundary = 10.0f;

    public bool UseBottomBoundary = true;
    public float BottomBoundary = -10.0f;

    public bool UseLeftBoundary = true;
    public float LeftBoundary = -10.0f;

    public bool UseRightBoundary = true;
    public float RightBoundary = 10.0f;

    public Vector3 Offset = Vector3.zero;

    public bool LockX = false;
    public bool LockY = false;
    public bool LockZ = false;

    public float BoundariesSmoothness = 0.0f;

    public bool Interpolates = true;

    public bool AllLocked
    {
        get { return LockX && LockY && LockZ; }
    }

    private OverworldCamera mCamera;

    void Start()
    {
        if (SetAsDefaultBoundaries)
        {
            Default = this;
        }
    }

    void OnDrawGizmos()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        Vector3 worldCenter = transform.TransformPoint(box.center);
        Gizmos.color = Color.black;
        // Scaling by 1.01 draws the wire box just outside the collider bounds, so it stays
        // visible.
        Gizmos.DrawWireCube(worldCenter, transform.localScale.Multiply(box.size).Multiply(1.01f));

        Gizmos.DrawIcon(worldCenter, "ProCamera2D/gizmo_icon_bg.png", false);
        Gizmos.color = EditorPrefsX.GetColor(PrefsData.BoundariesTriggerColorKey, PrefsData.BoundariesTriggerColorValue);
        if (UseTopBoundary)
            Gizmos.DrawIcon(worldCenter, "ProCamera2D/gizmo_icon_bound_top.png", false);
        if (UseBottomBoundary)
            Gizmos.DrawIcon(worldCenter, "ProCamera2D/gizmo_icon_bound_bottom.png", false);
        if (UseRightBoundary)
            Gizmos.DrawIcon(worldCenter, "ProCamera2D/gizmo_icon_bound_right.png", false);
        if (UseLeftBoundary)
            Gizmos.DrawIcon(worldCenter, "ProCamera2D/gizmo_icon_bound_left.png", false);

        if( SetAsDefaultBoundaries )
            Gizmos.DrawIcon( worldCenter, "ProCamera2D/gizmo_icon_start.png", false );
    }

    void OnDrawGizmosSelected()
    {
        // Top and bottom offsets lie on the world Z axis, left and right on X; they are added to
        // the position without rotation or scale.
        if (UseTopBoundary)
            DrawBoundary(new Vector3(0, 0, TopBoundary), true);
        if (UseBottomBoundary)
            DrawBoundary(new Vector3(0, 0, BottomBoundary), true);

        if (UseRightBoundary)
            DrawBoundary(new Vector3(RightBoundary, 0, 0), false);
        if (UseLeftBoundary)
            DrawBoundary(new Vector3(LeftBoundary, 0, 0), false);
    }

    void DrawBoundary(Vector3 position, bool vertical)
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + position);

        Vector3 offset;
        // The crossbar extends half the object's scale on each side, so a localScale.x of 4 gives
        // a 4-unit bar across a top or bottom line.
        if (vertical)
            offset = Vector3.right * transform.localScale.x * 0.5f;
        else
            offset = Vector3.forward * transform.localScale.z * 0.5f;

        Gizmos.DrawLine(transform.position + position + offset, transform.position + position - offset);

        Vector3 offset_vert = Vector3.up * transform.localScale.y * 0.5f;
        Gizmos.DrawLine(transform.position + position + offset_vert, transform.position + position - offset_vert);
    }

    void OnDisable()
    {
        // If the volume is disabled during pause, its boundaries stay registered with the camera.
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        // This short-circuits on a cached camera, so CameraManager is queried only until a camera
        // is found; a later change of camera is not picked up.
        if (mCamera == null && !GetOverworldCamera())
            return;

        mCamera.RemoveBoundaries(this);
    }

    void OnTriggerEnter(Collider other)
    {
        if (mCamera == null && !GetOverworldCamera())
            return;

        mCamera.AddBoundaries(this);
    }

    void OnTriggerExit(Collider other)
    {
        if (mCamera == null && !GetOverworldCamera())
            return;

        // The default volume stays registered after the player leaves.
        if (SetAsDefaultBoundaries == false)
            mCamera.RemoveBoundaries(this);
    }

    private bool GetOverworldCamera()
    {
        if (!CameraManager.exists)
            return false;

        mCamera = CameraManager.Instance.CurrentPlayerCamera as OverworldCamera;
        return mCamera != null;
    }
}
