using UnityEngine;

/// <summary>
/// Script for applying custom solver iteration, providing a per-object level of control for improving accuracy and mitigating jitter
/// Another per-object approach would be to use a ScriptableObject to hold these values, and reference the same object across instances
/// </summary>
/// <remarks>
/// Reasoning for this being DisallowMultipleComponents is because if both this and rigidbodymover were on an object, 
/// then the rigidbodymover would be trying to adjust settings for this one, which would not be desirable, and there are no benefits to using both
/// </remarks>
[DisallowMultipleComponent]
[RequireComponent(typeof(Rigidbody))] // workaround for issue where awake order is arbitrary and can "override" rigidbodies awake function, thus making the settings not take effect
public class RigidbodySettings : MonoBehaviour
{
    /// <summary>
    /// SolverIterationData, when assigned, takes precedence and the two Custom fields below are
    /// ignored entirely.
    /// </summary>
    [Header("Custom Rigidbody Settings")]
    public PhysicsSolverIterationData SolverIterationData;

    public int CustomSolverIterations = 6;
    public int CustomSolverVelocityIterations = 1;

    /// <summary>
    /// Applied in Start rather than Awake so the Rigidbody has finished its own Awake before these
    /// values are written.
    /// </summary>
    private void Start()
    {
        ApplySettingsToRigidbody();
    }

    private void ApplySettingsToRigidbody()
    {
        Rigidbody rb = this.GetComponentWithAssert<Rigidbody>();
        // Unity's object bool check treats both unassigned and destroyed assets as false, so
        // either case falls back to the fields.
        if (SolverIterationData)
        {
            rb.solverIterations = SolverIterationData.SolverIterations;
            rb.solverVelocityIterations = SolverIterationData.SolverVelocityIterations;
        }
        else
        {
            rb.solverIterations = CustomSolverIterations;
            rb.solverVelocityIterations = CustomSolverVelocityIterations;
        }
    }
}
