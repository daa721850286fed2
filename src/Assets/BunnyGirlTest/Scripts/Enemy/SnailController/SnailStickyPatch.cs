/*
 * Sticky patch that sets its lifetime on DestroySelf and shows either a wall piece or a surface
 * piece, depending on its orientation.
 */
using UnityEngine;

public class SnailStickyPatch : MonoBehaviour
{
    public StickyWall WallPatch;
    public GameObject SurfacePatch;

    private DestroySelf mDestroySelf;

    public bool IsWall { get; private set; }

    private void Awake()
    {
        mDestroySelf = this.GetComponentWithAssert<DestroySelf>();
    }

    public void ActivatePatch(float lifeTime)
    {
        mDestroySelf.Life = lifeTime;
        // Counts as a wall when the up axis is almost horizontal: |dot| below 0.1 means more than
        // about 84 degrees from vertical.
        IsWall = Mathf.Abs(Vector3.Dot(Vector3.up, transform.up)) < 0.1f;
        WallPatch.gameObject.SetActive(IsWall);
        SurfacePatch.SetActive(!IsWall);
    }
    
    private void OnDisable()
    {
        if(Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        StopAllCoroutines();
    }
}
