using UnityEngine;

public static class GameObjectExtensions
{
    public static T AddComponentIfDoesntExist<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        if (component == null)
        {
            component = gameObject.AddComponent<T>();
        }
        return component;
    }

    public static T GetComponentWithAssert<T>(this GameObject gameObject)
    {
        return gameObject.transform.GetComponentWithAssert<T>();
    }

    public static T[] GetComponentsWithAssert<T>(this GameObject gameObject)
    {
        return gameObject.transform.GetComponentsWithAssert<T>();
    }

    public static T GetComponentInChildrenWithAssert<T>(this GameObject gameObject, bool includeInactive = false)
    {
        return gameObject.transform.GetComponentInChildrenWithAssert<T>(includeInactive);
    }
}
