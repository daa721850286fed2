/*
 * Saves and restores the values of a NodeCanvas Blackboard's variables. Update copies the value of
 * each variable that has no binding into a dictionary keyed by name. Apply writes those values
 * back, again skipping bound variables.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

public class BlackboardDataCacheRecord : ObjectDataCacheRecord
{
    // Private

    private Blackboard mBlackboard;
    /// <summary>
    /// Variable name to saved value. Bound variables are never stored.
    /// </summary>
    private Dictionary<string, object> mCachedVariables;



    // Public

    public override void Init(GameObject gameObject)
    {
        mBlackboard = gameObject.GetComponentWithAssert<Blackboard>();
        // Capacity is set to the variable count at Init, and the dictionary grows if more are
        // added.
        mCachedVariables = new Dictionary<string, object>(mBlackboard.variables.Count);
    }

    public override void Apply()
    {
        Dictionary<string, Variable> blackboardVariableDictionary = mBlackboard.variables;
        foreach (KeyValuePair<string, object> cachedVariable in mCachedVariables)
        {
            // Every saved name must still be a variable on the blackboard, or this lookup throws.
            Variable variable = blackboardVariableDictionary[cachedVariable.Key];
            // A variable that gained a binding since the last Update keeps its current value.
            if (!variable.hasBinding)
            {
                variable.value = cachedVariable.Value;
            }
        }
    }

    public override void Update()
    {
        // Cleared first, so variables removed from the blackboard or since bound are dropped.
        mCachedVariables.Clear();
        Dictionary<string, Variable> blackboardVariableDictionary = mBlackboard.variables;
        foreach (KeyValuePair<string, Variable> blackboardVariable in blackboardVariableDictionary)
        {
            if (!blackboardVariable.Value.hasBinding)
            {
                mCachedVariables[blackboardVariable.Key] = blackboardVariable.Value.value;
            }
        }
    }
}
