using UnityEngine;

/// <summary>
/// Tools for the editor: outside it the component takes itself off its object as it wakes.
/// </summary>
public abstract class EditorOnlyMonoBehaviour : MonoBehaviour
{
    protected virtual void Awake()
    {
        if (!Application.isEditor)
        {
            Destroy(this);
        }
    }
}
