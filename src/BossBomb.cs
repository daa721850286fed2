/*
 * On each physics step, casts a ray downward for up to 50 units against HitMask, ignoring
 * triggers. On a hit, sizes the Decal to the gap: its y scale becomes distance/2 + 0.25 and its
 * local z becomes -distance/4, so a 4-unit drop gives 2.25 and -1.
 */
using UnityEngine;

public class BossBomb : MonoBehaviour
{
    private static readonly float sMaxDistance = 50.0f;

    private static readonly float sDecalMargin = 0.25f;

    public LayerMask HitMask;

    public Transform Decal;

    private void FixedUpdate()
    {   
        Ray ray = new Ray(transform.position, -Vector3.up * sMaxDistance);
        if (Physics.Raycast(ray, out RaycastHit hitInfo, sMaxDistance, HitMask.value, QueryTriggerInteraction.Ignore))
        {
            Decal.transform.localScale = new Vector3(Decal.transform.localScale.x, hitInfo.distance / 2.0f + sDecalMargin, Decal.transform.localScale.z);
            
            Vector3 localPosition = Decal.transform.localPosition;
            localPosition.z = -hitInfo.distance / 4.0f;
            Decal.transform.localPosition = localPosition;
        }
    }
}
