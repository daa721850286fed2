/*
 * Holds a Renderer reference on an object that must have a BoxCollider.
 */
using UnityEngine;

[ExecuteInEditMode]
[DisallowMultipleComponent]
[RequireComponent(typeof(BoxCollider))]
public class FitBoxColliderToRenderer : MonoBehaviour
{
    public Renderer Renderer;
}
