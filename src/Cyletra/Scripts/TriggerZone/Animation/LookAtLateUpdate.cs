/*
 * Faces the target each LateUpdate, after animation has posed the transform.
 */
using UnityEngine;

public class LookAtLateUpdate : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        transform.LookAt(target.position);
    }
}
