using System;
using System.Collections.Generic;
using UnityEngine;

public class ModelHookLookup : MonoBehaviour
{
    [Serializable]
    public class ModelHook
    {
        public ModelHookID HookID;
        public Transform Transform;
    }

    public List<ModelHook> Hooks = new List<ModelHook>();

    public Transform GetModelTransform(ModelHookID hookID, bool assert = false)
    {
        for (int i = 0; i < Hooks.Count; i++)
        {
            if (Hooks[i].HookID == hookID)
            {
                return Hooks[i].Transform;
            }
        }

        if (assert)
        {
            Debug.LogError(name + " has no model hook " + (hookID ? hookID.name : "null"));
        }
        return null;
    }

    public Transform GetModelHookTransform(ModelHookID hookID, bool assert = false)
    {
        return GetModelTransform(hookID, assert);
    }
}
