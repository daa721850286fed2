/*
 * Faces the target every frame, also in edit mode; target must be set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LookAt : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        this.transform.LookAt(target.position);
    }
}
