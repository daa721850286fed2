/*
 * Combines a material property's current value with a configured value through an OperationMethod,
 * on the agent Renderer's materials. A generic base class does this, with colour, float and int
 * subclasses. The base resolves the property name to a shader ID at init, walks the material array
 * on execute, and filters it by MaterialIndices. It defers the read, combine and write step to
 * each subclass's ApplyValue. The action completes in the same frame.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Operate Material Property")]
[Category("Core/Graphics")]
public abstract class OperateMaterialProperty<T> : ActionTask<Renderer>
{
    public BBParameter<string> PropertyID;
    public BBParameter<OperationMethod> Operation;
    public BBParameter<T> Value;

    /// <summary>
    /// If this is empty it will attempt to apply the parameter to all materials.
    /// </summary>
    [Tooltip("If this is empty it will attempt to apply the parameter to all materials.")]
    public BBParameter<List<int>> MaterialIndices;

    /// <summary>
    /// This shader property ID is computed from PropertyID in OnInit and is not re-read on execute.
    /// </summary>
    private int mPropertyID;

    protected override string OnInit()
    {
        base.OnInit();

        mPropertyID = Shader.PropertyToID(PropertyID.value);

        return null;
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        // Renderer.materials gives this renderer its own material instances, so the change does
        // not touch shared material assets.
        Material[] materials = agent.materials;
        for (int materialIndex = 0; materialIndex < materials.Length; ++materialIndex)
        {
            // An empty index list means every material; otherwise only listed indices are changed.
            // For example, [1] on a three-material renderer changes only the second material, and
            // listed indices past the array's end are never matched.
            if (MaterialIndices.value.Count > 0 && !MaterialIndices.value.Contains(materialIndex))
                continue;

            Material material = materials[materialIndex];

            ApplyValue(material, mPropertyID, Value.value, Operation.value);
        }

        EndAction();
    }

    /// <summary>
    /// Each implementation reads the property by ID, combines it with value using the operation,
    /// and writes the result back.
    /// </summary>
    protected abstract void ApplyValue(Material material, int propertyID, T value, OperationMethod operation);
}

public class OperateMaterialPropertyColour : OperateMaterialProperty<Color>
{
    protected override void ApplyValue(Material material, int propertyID, Color value, OperationMethod operation)
    {
        Color currentValue = material.GetColor(propertyID);
        Color newValue = OperationTools.Operate(currentValue, value, operation);
        material.SetColor(propertyID, newValue);
    }
}

public class OperateMaterialPropertyFloat : OperateMaterialProperty<float>
{
    protected override void ApplyValue(Material material, int propertyID, float value, OperationMethod operation)
    {
        float currentValue = material.GetFloat(propertyID);
        float newValue = OperationTools.Operate(currentValue, value, operation);
        material.SetFloat(propertyID, newValue);
    }
}

public class OperateMaterialPropertyInt : OperateMaterialProperty<int>
{
    protected override void ApplyValue(Material material, int propertyID, int value, OperationMethod operation)
    {
        int currentValue = material.GetInt(propertyID);
        int newValue = OperationTools.Operate(currentValue, value, operation);
        material.SetInt(propertyID, newValue);
    }
}
