/*
 * Defines parameter components that configure a component of type T on a prefab instance, with a
 * helper that applies a set of them to one GameObject. The typed subclass finds the T component on
 * the instance and passes it to Apply(T). The helper then briefly deactivates and reactivates an
 * active object so its components pick up the new values.
 */
using System;
using UnityEngine;

public abstract class CustomizableComponentParameters : MonoBehaviour
{
    public abstract void Apply(GameObject prefabInstance);
    public abstract Vector3 GetPositionOffset();
    public abstract Type GetRequiredComponentType();
}

public abstract class CustomizableComponentParameters<T> : CustomizableComponentParameters where T : Component
{
    public abstract void Apply(T component);

    /// <summary>
    /// If no T component is found, this parameter set is skipped.
    /// </summary>
    public override void Apply(GameObject prefabInstance)
    {
        T component = prefabInstance.GetComponentWithAssert<T>();
        if (component != null)
        {
            Apply(component);
        }
    }

    /// <summary>
    /// Returns a zero offset unless a subclass overrides it.
    /// </summary>
    public override Vector3 GetPositionOffset()
    {
        // Default setting - needs to be overridden by objects requiring an actual offset
        return Vector3.zero;
    }

    public override Type GetRequiredComponentType()
    {
        return typeof(T);
    }
}

public static class CustomizableComponentParametersHelper
{
    public static void ApplyParametersToGameObject(GameObject gameObject, CustomizableComponentParameters[] customizableComponentParameters)
    {
        // Parameters are applied in array order, so later entries can overwrite values set by
        // earlier ones.
        for (int parametersIndex = 0; parametersIndex < customizableComponentParameters.Length; ++parametersIndex)
        {
            customizableComponentParameters[parametersIndex].Apply(gameObject);
        }

        // Toggle the active object so its components refresh with the applied parameters
        if (gameObject.activeInHierarchy)
        {
            // Turning the object off and on again runs its OnDisable and OnEnable callbacks.
            // Objects already inactive in the hierarchy are left alone and pick up the values when
            // next activated.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }
    }
}
